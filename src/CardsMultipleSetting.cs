/*
 * Keeps a table of four integers per card type and hands the right one to callers through
 * GetMultiple. Awake fills the wild, free-spin, bonus and jackpot tables without any check, and
 * fills each regular type's table with built-in values unless that type's isSetType flag is
 * ticked, in which case the inspector-edited array is kept. GetMultiple returns the stored array
 * itself, not a copy, so a caller writing into it changes every later lookup; read it after Awake,
 * since the four hidden tables are only assigned there.
 */
using UnityEngine;
public class CardsMultipleSetting : MonoBehaviour
{
    /// <summary>
    /// The serialized value starts as four zeros and only survives when isSetType_A is true; the
    /// same holds for each other regular type.
    /// </summary>
    public int[] mul_Type_A = new int[4];
    public int[] mul_Type_K = new int[4];
    public int[] mul_Type_Q = new int[4];
    public int[] mul_Type_J = new int[4];
    public int[] mul_Type_10 = new int[4];
    public int[] mul_Type_One = new int[4];
    public int[] mul_Type_Two = new int[4];
    public int[] mul_Type_Three = new int[4];
    public int[] mul_Type_Four = new int[4];
    public int[] mul_Type_Five = new int[4];

    [HideInInspector]
    public int[] num_FreeSpin;
    [HideInInspector]
    public int[] mul_Bonus;
    [HideInInspector]
    public int[] mul_Jackpot;
    [HideInInspector]
    public int[] mul_Wild;

    /// <summary>
    /// Each flag, when true, makes Awake keep the matching mul_Type array from the inspector; when
    /// false the hard-coded table replaces it.
    /// </summary>
    public bool isSetType_A;
    public bool isSetType_K;
    public bool isSetType_Q;
    public bool isSetType_J;
    public bool isSetType_10;
    public bool isSetType_One;
    public bool isSetType_Two;
    public bool isSetType_Three;
    public bool isSetType_Four;
    public bool isSetType_Five;

    private float mul_Scroll = 0.6f;
    //不中Line的默认倍数
    private int[] mul_Zero = new int[4] { 0, 0, 0, 0 };


    public int[] GetMultiple(CardType ct)
    {
        switch (ct)
        {
            case CardType.Type_A:
                return mul_Type_A;
            case CardType.Type_K:
                return mul_Type_K;
            case CardType.Type_Q:
                return mul_Type_Q;
            case CardType.Type_J:
                return mul_Type_J;
            case CardType.Type_10:
                return mul_Type_10;
            case CardType.Type_One:
                return mul_Type_One;
            case CardType.Type_Two:
                return mul_Type_Two;
            case CardType.Type_Three:
                return mul_Type_Three;
            case CardType.Type_Four:
                return mul_Type_Four;
            case CardType.Type_Five:
                return mul_Type_Five;
            case CardType.Wild:
                return mul_Wild;
            case CardType.FreeSpin:
                return num_FreeSpin;
            case CardType.Bonus:
                return mul_Bonus;
            case CardType.Jackpot:
                return mul_Jackpot;
            // Reached by Scroll and any other CardType not listed above, which therefore yields
            // four zeros.
            default:
                return mul_Zero;
        }
    }

    private void Awake()
    {
        // These four are reassigned on every Awake with no flag check, so inspector values cannot
        // override them.
        num_FreeSpin = new int[4] { 5, 10, 15, 15 };
        mul_Bonus = new int[4] { 7, 7, 7, 7 };
        mul_Jackpot = new int[4] { 10, 20, 40, 40 };
        mul_Wild = new int[4] { 50, 100, 200, 200 };
        //cards牌型倍数的硬代码
        if (false == isSetType_A)
        {
            // Runs only with the flag unset; e.g. isSetType_A false gives {20, 25, 50, 60}
            // whatever the serialized array held.
            mul_Type_A = new int[4] { 20, 25, 50, 60 };
        }

        if (false == isSetType_K)
        {
            mul_Type_K = new int[4] { 10, 15, 30, 40 };
        }
        if (false == isSetType_Q)
        {
            mul_Type_Q = new int[4] { 8, 10, 20, 30 };
        }
        if (false == isSetType_J)
        {
            mul_Type_J = new int[4] { 5, 8, 10, 20 };
        }
        if (false == isSetType_10)
        {
            mul_Type_10 = new int[4] { 2, 5, 10, 20 };
        }
        if (false == isSetType_One)
        {
            mul_Type_One = new int[4] { 30, 50, 60, 70 };
        }
        if (false == isSetType_Two)
        {
            mul_Type_Two = new int[4] { 50, 60, 80, 90 };
        }
        if (false == isSetType_Three)
        {
            mul_Type_Three = new int[4] { 60, 80, 100, 110 };
        }
        if (false == isSetType_Four)
        {
            mul_Type_Four = new int[4] { 80, 100, 150, 160 };
        }
        if (false == isSetType_Five)
        {
            mul_Type_Five = new int[4] { 100, 120, 170, 180 };
        }
    }
}
