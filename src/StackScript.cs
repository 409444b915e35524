using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reel (Stack1..Stack6 under the machine). CardsList holds its cards top-down as the scene
/// sets them: card 0 is the hidden top card and card i's home row is i. TopPos is where a card
/// re-enters after running off the bottom; RowIndex is the reel's column (0 for Stack1).
/// </summary>
public class StackScript : MonoBehaviour
{
    public List<GameObject> CardsList = new List<GameObject>();
    public Vector2 TopPos;
    public int RowIndex;
    public bool CanAnima = false;

    // Home row of the card that may land next; the bottom card lands first.
    private int _nextToLand;

    /// <summary>
    /// 启动本轴每张卡牌的滚动
    /// </summary>
    public void StackCardsAnima()
    {
        _nextToLand = CardsList.Count - 1;
        for (int i = 0; i < CardsList.Count; i++)
        {
            CardsList[i].GetComponent<CardScript>().CardAnima();
        }
    }

    /// <summary>
    /// Asked, once the reel may stop, by the card that has just run off the bottom. A landing card
    /// re-enters at TopPos and slides down to its home row, slower than the spinning cards. The
    /// cards leave the bottom one a step, by home row from the bottom up, so landing must start
    /// with the card whose home is the bottom row: each next card lands one row higher behind it
    /// and the spinning ones stay below, so none runs through another. Any other start would send
    /// a card down through cards already landed.
    /// </summary>
    public bool CanDoStop()
    {
        // The card asking is still below the bottom row, so it is the lowest one.
        GameObject leaving = CardsList[0];
        foreach (GameObject card in CardsList)
        {
            if (card.transform.localPosition.y < leaving.transform.localPosition.y)
                leaving = card;
        }
        if (leaving != CardsList[_nextToLand])
            return false;
        _nextToLand--;
        return true;
    }
}
