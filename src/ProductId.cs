/// <summary>
/// Store products; each name is the product id registered with the store.
/// </summary>
public enum ProductId
{
    mb_coin1_1p9,
    mb_coin2_2p9,
    mb_coin3_9p9,
    mb_coin4_19p9,
    mb_coin5_49p9,
    mb_coin6_99p9,
    mb_piggybank_2p9,
    mb_luckycard_1p9,
    mb_happyhour_2p9,
    mb_special_9p9,
    mb_limited_1p9,
    mb_hotweekend_9p9,
    mb_welcome_4p9,
    mb_super_99p9,
    mb_christmas_9p9
}
