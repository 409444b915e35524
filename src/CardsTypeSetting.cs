/*
 * Stores appearance weights for each card type, where a larger number means more frequent, along
 * with the per-column stack arrays and the flag choosing a shared or per-column random sequence.
 * SetData settles the four special-card weights and the 10 weight against the sprites on a sibling
 * CardsImagesSetting. It therefore needs that component on the same GameObject and should run
 * before the weights are read.
 */
using System.Collections.Generic;
using UnityEngine;
public class CardsTypeSetting : MonoBehaviour
{
    /// <summary>
    /// 设置卡牌出现几率的关卡布局；
    /// 数值越大，卡牌出现几率越大；
    /// </summary>
    [HideInInspector]
    public bool isSetperCent_Scroll;
    public int perCent_Scroll;    //BG卡牌的出现几率
    public bool isSetFreeSpin;
    public int c_FreeSpin;   //FreeSpins的出现几率
    public bool isSetBonus;
    public int c_Bonus;      //Bonus的出现几率
    public bool isSetJackpot;
    public int c_Jackpot;   //J卡的出现几率
    public bool isSetWild;
    public int c_Wild;      //W牌的出现几率

    //六列图标是否共享一份随机序列：True表示共用，False为各自随机
    public bool IsAllStackIdentical = true;

    [HideInInspector]
    public int c_Type_A = 7;
    [HideInInspector]
    public int c_Type_K = 8;
    [HideInInspector]
    public int c_Type_Q = 9;
    [HideInInspector]
    public int c_Type_J = 10;
    [HideInInspector]
    public int c_Type_10 = 10;
    [HideInInspector]
    public int c_Type_One = 4;
    [HideInInspector]
    public int c_Type_Two = 3;
    [HideInInspector]
    public int c_Type_Three = 2;
    /// <summary>
    /// Of these hidden defaults only c_Type_10 is rewritten by SetData, to 0 or 10 depending on its
    /// sprite.
    /// </summary>
    [HideInInspector]
    public int c_Type_Four = 1;
    [HideInInspector]
    public int c_Type_Five = 2;

    

    [HideInInspector]
    public List<CardType> Stack_Common = new List<CardType>();
    //六列图标的出现概率控制
    public CardType[] Stack_01 = new CardType[0];
    public CardType[] Stack_02 = new CardType[0];
    public CardType[] Stack_03 = new CardType[0];
    public CardType[] Stack_04 = new CardType[0];
    public CardType[] Stack_05 = new CardType[0];
    public CardType[] Stack_06 = new CardType[0];

    public void SetData()
    {
        CardsImagesSetting cis = GetComponent<CardsImagesSetting>();    //获取图片

        //根据CardImageSetting中对应的图片为空与否来决定是否赋予CardType
        if (!isSetFreeSpin)
        {
            c_FreeSpin = 3;
        }
        // The sprite check runs after the default, so a missing image wins even over an inspector
        // value: isSetFreeSpin false with a sprite gives 3, with no sprite 0.
        if (cis.s_FreeSpin == null)
        {
            c_FreeSpin = 0;
        }
        if (!isSetBonus)
        {
            c_Bonus = 3;
        }
        if (cis.s_Bonus == null)
        {
            c_Bonus = 0;
        }
        if (!isSetJackpot)
        {
            c_Jackpot = 2;
        }
        if (cis.s_Jackpot == null)
        {
            c_Jackpot = 0;
        }
        if (!isSetWild)
        {
            c_Wild = 2;
        }
        if (cis.s_Wild == null)
        {
            c_Wild = 0;
        }

        // Any inspector value is ignored here; the weight becomes 10 when the sprite exists and 0
        // otherwise.
        if (cis.s_Type_10 == null)
        {
            c_Type_10 = 0;
        }
        else 
        {
            c_Type_10 = 10;
        }
    }
}
