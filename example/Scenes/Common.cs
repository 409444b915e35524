using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Parts every scene after the loading screen holds: the coin-flight helper, the top bar and the
/// offer popups. The lobby and the machine scenes build them with these.
/// </summary>
public static class Common
{
    /// <summary>
    /// "AnimTool" (AnimTool) with its fading "Mask" and "CoinParent" of ten flying coins.
    /// Build it before the Top bar, whose OnEnable hands the coins to AnimTool.instance.
    /// </summary>
    public static AnimTool BuildAnimTool()
    {
        GameObject go = Kit.Obj("AnimTool");
        AnimTool tool = go.AddComponent<AnimTool>();
        tool.mask = Kit.Img("Mask", go, "mask");
        tool.transCoinAnimParent = Kit.Obj("CoinParent", go).transform;
        for (int i = 0; i < 10; i++)
        {
            Kit.Img("Coin", tool.transCoinAnimParent.gameObject, "coin");
        }
        return tool;
    }

    /// <summary>
    /// The top bar "Top" (UITopController): LevelView, LevelProgress (exp bar), TotalCoinsView,
    /// buttons BtnMenu, BtnShop, BtnPiggy, BtnVideo; MFMask (closes the menu), LobbyUI (BtnSound,
    /// BtnMusic, BtnRate, BtnExit), GameUI (BtnSound, BtnMusic, BtnPayTable wired to onPayTable,
    /// BtnLobby), UTMask, ShopUI (mb_coin1..mb_coin6 packs, BtnShopClose), PiggyUI
    /// (CoinsProgressController: Coins of 41, SaveCoinsNow, BtnBreak, BtnPiggyClose), ADMask
    /// (BtnADClose). Build AnimTool first and pass it.
    /// </summary>
    public static UITopController BuildTop(AnimTool animTool, UnityAction onPayTable = null)
    {
        GameObject top = Kit.Img("Top", null, "top_bar").gameObject;
        UITopController ctrl = top.AddComponent<UITopController>();
        ctrl.transCoinAnimParent = animTool.transCoinAnimParent;
        ctrl.ADJB = Kit.Img("ADJB", top, "ad_coin");
        ctrl.LevelView = Kit.Txt("LevelView", top, "1");
        ctrl.LevelProgress = Kit.Img("LevelProgress", top, "exp_bar");
        ctrl.LevelProgress.fillAmount = 0;
        ctrl.TotalCoinsView = Kit.Txt("TotalCoinsView", top, "0");
        Kit.Btn("BtnMenu", top, ctrl.ShowMenu);
        Kit.Btn("BtnShop", top, ctrl.ShowShop);
        Kit.Btn("BtnPiggy", top, ctrl.ShowPiggy);
        Kit.Btn("BtnVideo", top, ctrl.Showrende);

        ctrl.MFMask = Kit.Img("MFMask", top, "mask", false).gameObject;
        ctrl.MFMask.AddComponent<MFMaskScript>();
        ctrl.LobbyUI = Kit.Img("LobbyUI", top, "menu_lobby", false).gameObject;
        AudioToggles(ctrl.LobbyUI);
        Kit.Btn("BtnRate", ctrl.LobbyUI, () => RateApp.instance.OpenLocalRateForm());
        Kit.Btn("BtnExit", ctrl.LobbyUI, ctrl.OnExit);
        ctrl.GameUI = Kit.Img("GameUI", top, "menu_game", false).gameObject;
        AudioToggles(ctrl.GameUI);
        Kit.Btn("BtnPayTable", ctrl.GameUI, onPayTable);
        Kit.Btn("BtnLobby", ctrl.GameUI, ctrl.ReturnLobby);

        ctrl.UTMask = Kit.Img("UTMask", top, "mask", false).gameObject;
        ctrl.ShopUI = Kit.Img("ShopUI", top, "shop", false).gameObject;
        ProductId[] packs = { ProductId.mb_coin1_1p9, ProductId.mb_coin2_2p9, ProductId.mb_coin3_9p9,
            ProductId.mb_coin4_19p9, ProductId.mb_coin5_49p9, ProductId.mb_coin6_99p9 };
        for (int i = 0; i < packs.Length; i++)
        {
            Kit.Btn("mb_coin" + (i + 1), ctrl.ShopUI).gameObject.AddComponent<BuyScript>().Product = packs[i];
        }
        Kit.Btn("BtnShopClose", ctrl.ShopUI, ctrl.CloseShop);

        ctrl.PiggyUI = Kit.Img("PiggyUI", top, "piggy_bank", false).gameObject;
        CoinsProgressController piggy = ctrl.PiggyUI.AddComponent<CoinsProgressController>();
        piggy.Coins = Kit.Obj("Coins", ctrl.PiggyUI);
        for (int i = 1; i <= 41; i++)
        {
            Kit.Img("PiggyCoin" + i, piggy.Coins, "piggy_coin");
        }
        piggy.SaveCoinsNow = Kit.Txt("SaveCoinsNow", ctrl.PiggyUI, "0");
        piggy.btnBreak = Kit.Btn("BtnBreak", ctrl.PiggyUI);
        piggy.btnBreak.gameObject.AddComponent<BuyScript>().Product = ProductId.mb_piggybank_2p9;
        Kit.Btn("BtnPiggyClose", ctrl.PiggyUI, ctrl.ClosePiggy);

        ctrl.ADMask = Kit.Img("ADMask", top, "mask", false).gameObject;
        Kit.Btn("BtnADClose", ctrl.ADMask, ctrl.ADguanbi);
        return ctrl;
    }

    /// <summary>
    /// "Popup" (PopupsControl, Popupsinstans): PopupMask and the seven offers Super, Special,
    /// Limited, Welcome, HotWeekend, Christmas, HappyHour, each holding btnCommonBuy,
    /// btnCommonClose and Time (Text + TimeView of its kind). All start hidden.
    /// </summary>
    public static PopupsControl BuildPopup()
    {
        GameObject go = Kit.Obj("Popup");
        PopupsControl popups = go.AddComponent<PopupsControl>();
        go.AddComponent<Popupsinstans>();
        popups.Mask = Kit.Img("PopupMask", go, "mask", false).gameObject;
        popups.GO_Super = Offer(go, KindofPopups.Super);
        popups.GO_Special = Offer(go, KindofPopups.Special);
        popups.GO_Limited = Offer(go, KindofPopups.Limited);
        popups.GO_Welcome = Offer(go, KindofPopups.Welcome);
        popups.GO_HotWeekend = Offer(go, KindofPopups.HotWeekend);
        popups.GO_Christmas = Offer(go, KindofPopups.Christmas);
        popups.GO_HappyHour = Offer(go, KindofPopups.HappyHour);
        return popups;
    }

    static GameObject Offer(GameObject parent, KindofPopups kind)
    {
        GameObject offer = Kit.Img(kind.ToString(), parent, "popup_" + kind, false).gameObject;
        Kit.Btn("btnCommonBuy", offer);
        Kit.Btn("btnCommonClose", offer);
        Kit.Txt("Time", offer).gameObject.AddComponent<TimeView>().kindofPopups = kind;
        return offer;
    }

    static void AudioToggles(GameObject menu)
    {
        AudioButtonScript sound = Kit.Img("BtnSound", menu, "sound_on").gameObject.AddComponent<AudioButtonScript>();
        sound.Button = AudioButtonScript.ButtonType.Sound;
        sound.ButtonOn = Kit.Spr("sound_on");
        sound.ButtonOff = Kit.Spr("sound_off");
        AudioButtonScript music = Kit.Img("BtnMusic", menu, "music_on").gameObject.AddComponent<AudioButtonScript>();
        music.Button = AudioButtonScript.ButtonType.Music;
        music.ButtonOn = Kit.Spr("music_on");
        music.ButtonOff = Kit.Spr("music_off");
    }

    /// <summary>"UnLockLevel" (UnLockLevel): the tip that slides in with the icon of a level unlocked by a level-up.</summary>
    public static UnLockLevel BuildUnLockTip()
    {
        GameObject go = Kit.Img("UnLockLevel", null, "unlock_tip").gameObject;
        UnLockLevel tip = go.AddComponent<UnLockLevel>();
        tip.imgIcon = Kit.Img("Icon", go, "level_icon");
        return tip;
    }
}
