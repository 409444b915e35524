using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One win of a spin: a paying line (its rows per reel, length, symbol and multiple) or a special
/// symbol count (Bonus, Scroll, Jackpot, FreeSpin) with a one-entry WinLine.
/// </summary>
public class SpinWinLine
{
    public List<Transform> listWinCard = new List<Transform>();
    public int[] WinLine;
    public int WinNum;
    public CardType WinType;
    public int WinMultiple;
    public int FreeSpinTimes;

    public SpinWinLine()
    {
    }

    public SpinWinLine(CardType type, int num)
    {
        WinType = type;
        WinNum = num;
    }
}
