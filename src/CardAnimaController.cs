/*
 * Holds one animation object per card type, set in the Inspector, and hands them out by type.
 * GetSpecialAnima maps a CardType to its matching field with a switch. InitAnima separately
 * gathers the assigned objects into AnimaList in a fixed order, and neither path depends on the
 * other.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardAnimaController : MonoBehaviour
{
    public GameObject a_Scroll;
    public GameObject a_FreeSpin;
    public GameObject a_Bonus;
    public GameObject a_Jackpot;
    public GameObject a_Wild;

    public GameObject a_Type_A;
    public GameObject a_Type_K;
    public GameObject a_Type_Q;
    public GameObject a_Type_J;
    public GameObject a_Type_10;
    public GameObject a_Type_One;
    public GameObject a_Type_Two;
    public GameObject a_Type_Three;
    public GameObject a_Type_Four;
    public GameObject a_Type_Five;

    /// <summary>
    /// Filled only by InitAnima; each call appends again, so a second call would give duplicate
    /// entries.
    /// </summary>
    public List<GameObject> AnimaList = new List<GameObject>();

    void Awake()
    {
    }

    /// <summary>
    /// Appends each assigned object in the order Scroll, FreeSpin, Bonus, Wild, then the ten Type_
    /// fields. The Unity bool check skips fields that are unset or destroyed. a_Jackpot has no
    /// branch here, so the list holds at most fourteen objects.
    /// </summary>
    void InitAnima()
    {
        if (a_Scroll)
        {
            AnimaList.Add(a_Scroll);
        }
        if (a_FreeSpin)
        {
            AnimaList.Add(a_FreeSpin);
        }
        if (a_Bonus)
        {
            AnimaList.Add(a_Bonus);
        }
        if (a_Wild)
        {
            AnimaList.Add(a_Wild);
        }
        if (a_Type_A)
        {
            AnimaList.Add(a_Type_A);
        }
        if (a_Type_K)
        {
            AnimaList.Add(a_Type_K);
        }
        if (a_Type_Q)
        {
            AnimaList.Add(a_Type_Q);
        }
        if (a_Type_J)
        {
            AnimaList.Add(a_Type_J);
        }
        if (a_Type_10)
        {
            AnimaList.Add(a_Type_10);
        }
        if (a_Type_One)
        {
            AnimaList.Add(a_Type_One);
        }
        if (a_Type_Two)
        {
            AnimaList.Add(a_Type_Two);
        }
        if (a_Type_Three)
        {
            AnimaList.Add(a_Type_Three);
        }
        if (a_Type_Four)
        {
            AnimaList.Add(a_Type_Four);
        }
        if (a_Type_Five)
        {
            AnimaList.Add(a_Type_Five);
        }
    }

    /// <summary>
    /// Returns the field matching ct, which is null if that field was never assigned. Any CardType
    /// value without a case here also yields null, so callers must check the result.
    /// </summary>
    public GameObject GetSpecialAnima(CardType ct)
    {
        switch (ct)
        {
            case CardType.Type_A:
                return a_Type_A;
            case CardType.Type_K:
                return a_Type_K;
            case CardType.Type_Q:
                return a_Type_Q;
            case CardType.Type_J:
                return a_Type_J;
            case CardType.Type_10:
                return a_Type_10;
            case CardType.Type_One:
                return a_Type_One;
            case CardType.Type_Two:
                return a_Type_Two;
            case CardType.Type_Three:
                return a_Type_Three;
            case CardType.Type_Four:
                return a_Type_Four;
            case CardType.Type_Five:
                return a_Type_Five;
            case CardType.Wild:
                return a_Wild;
            case CardType.FreeSpin:
                return a_FreeSpin;
            case CardType.Bonus:
                return a_Bonus;
            case CardType.Scroll:
                return a_Scroll;
            case CardType.Jackpot:
                return a_Jackpot;
        }
        return null;
    }
}
