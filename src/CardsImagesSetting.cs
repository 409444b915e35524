/*
 * Holds the sprite for every card type, set in the Inspector, and on Awake builds CardsImagesList
 * from the assigned ones. CardScript reads the named fields to show a card's real face, and draws
 * from the list for random faces while spinning.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardsImagesSetting : MonoBehaviour
{
    public Sprite s_Scroll;
    public Sprite s_FreeSpin;
    public Sprite s_Bonus;
    public Sprite s_Jackpot;
    public Sprite s_Wild;

    public Sprite s_Type_A;
    public Sprite s_Type_K;
    public Sprite s_Type_Q;
    public Sprite s_Type_J;
    public Sprite s_Type_10;
    public Sprite s_Type_One;
    public Sprite s_Type_Two;
    public Sprite s_Type_Three;
    public Sprite s_Type_Four;
    public Sprite s_Type_Five;

    /// <summary>
    /// Built once in Awake and then only read. Index 0 is s_Scroll when that sprite is assigned,
    /// and CardScript treats index 0 specially at start.
    /// </summary>
    public List<Sprite> CardsImagesList = new List<Sprite>();
    void Awake()
    {
        InitImagesList();
    }

    /// <summary>
    /// Adds only assigned sprites, in a fixed order. s_Jackpot has no branch, so random spinning
    /// faces never use it, while a card's real face still can.
    /// </summary>
    void InitImagesList()
    {
        if (s_Scroll)
        {
            CardsImagesList.Add(s_Scroll);
        }
        if (s_FreeSpin)
        {
            CardsImagesList.Add(s_FreeSpin);
        }
        if (s_Bonus)
        {
            CardsImagesList.Add(s_Bonus);
        }
        if (s_Wild)
        {
            CardsImagesList.Add(s_Wild);
        }
        if (s_Type_A)
        {
            CardsImagesList.Add(s_Type_A);
        }
        if (s_Type_K)
        {
            CardsImagesList.Add(s_Type_K);
        }
        if (s_Type_Q)
        {
            CardsImagesList.Add(s_Type_Q);
        }
        if (s_Type_J)
        {
            CardsImagesList.Add(s_Type_J);
        }
        if (s_Type_10)
        {
            CardsImagesList.Add(s_Type_10);
        }
        if (s_Type_One)
        {
            CardsImagesList.Add(s_Type_One);
        }
        if (s_Type_Two)
        {
            CardsImagesList.Add(s_Type_Two);
        }
        if (s_Type_Three)
        {
            CardsImagesList.Add(s_Type_Three);
        }
        if (s_Type_Four)
        {
            CardsImagesList.Add(s_Type_Four);
        }
        if (s_Type_Five)
        {
            CardsImagesList.Add(s_Type_Five);
        }
    }
}
