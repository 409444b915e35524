/*
 * Calls the machine's own scoring, payout and helper methods on Level1 with hand-built grids and
 * set fields, rather than playing spins out. Line wins, special-symbol counts and their free spins
 * come from JudgeReward. Coins come from GetWinCoins over its win list. Payback-based stripping of
 * reels is checked by rigging strips and forcing the running cost and win totals. The experience
 * and piggy-bank caps and the number helpers ToValue and ChangeValue are tested too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 4: the rules the machine's jobs rest on, through the machine's own methods.</summary>
public class MachineRuleTests : GameTest
{
    /// <summary>
    /// One different symbol on each reel, so no pay line can start a run from the first reel.
    /// </summary>
    static readonly CardType[] NoWin = { CardType.Type_A, CardType.Type_K, CardType.Type_Q, CardType.Type_J, CardType.Type_10 };
    const CardType W = CardType.Wild;
    const CardType Two = CardType.Type_Two;

    static MachineController MC
    {
        get { return MachineController.curMachine; }
    }

    public MachineRuleTests()
    {
        // Entering Level1 sets MachineController.curMachine, which every test reaches through MC.
        Do("wait 3", "click Level1", "wait 3");
    }

    /// <summary>Reels of one symbol each (no line wins), with the given cells changed: reel, row, symbol.</summary>
    static List<CardType[]> Grid(params (int reel, int row, CardType type)[] cells)
    {
        // The grid is indexed first by reel (0 to 4) and then by row (0 top, 1 middle, 2 bottom).
        List<CardType[]> grid = new List<CardType[]>();
        foreach (CardType type in NoWin)
        {
            grid.Add(new[] { type, type, type });
        }
        foreach (var cell in cells)
        {
            grid[cell.reel][cell.row] = cell.type;
        }
        return grid;
    }

    /// <summary>The wins JudgeReward finds on the middle line (reward line 0) with this middle row.</summary>
    static List<SpinWinLine> Middle(params CardType[] row)
    {
        List<CardType[]> grid = Grid();
        for (int i = 0; i < 5; i++)
        {
            grid[i][1] = row[i];
        }
        // Changing the middle row can also make other lines that cross it win, so only the wins on
        // RewardLines[0] are kept.
        return MC.JudgeReward(grid).FindAll(w => w.WinLine == MC.RewardLines[0]);
    }

    static void AssertWin(CardType type, int num, int multiple, List<SpinWinLine> wins)
    {
        // Fails unless exactly one win is found, then checks its symbol, run length and multiple.
        SpinWinLine win = Assert.Single(wins);
        Assert.Equal((type, num, multiple), (win.WinType, win.WinNum, win.WinMultiple));
    }

    /// <summary>The win JudgeReward gives for COUNT of this symbol on the top and bottom rows.</summary>
    static SpinWinLine Special(CardType type, int count, bool checkFreeSpin = true)
    {
        List<CardType[]> grid = Grid();
        for (int i = 0; i < count; i++)
        {
            // The first five symbols go on the top row of reels 0 to 4, and the next five go on
            // the bottom row. For a count of 7, reels 0 to 4 get one in row 0 and reels 0 and 1
            // get one in row 2.
            grid[i % 5][i / 5 * 2] = type;
        }
        return MC.JudgeReward(grid, checkFreeSpin).Find(w => w.WinType == type);
    }

    [Fact]
    public void JudgeRewardPaysRunsFromTheFirstReelWithWildsAndStopsAtSpecials()
    {
        Assert.Empty(MC.JudgeReward(Grid()));
        // Runs of 3, 4 and 5 of Type_Two from the first reel pay 50, 60 and 80.
        AssertWin(Two, 3, 50, Middle(Two, Two, Two, CardType.Type_J, CardType.Type_10));
        AssertWin(Two, 4, 60, Middle(Two, Two, Two, Two, CardType.Type_10));
        AssertWin(Two, 5, 80, Middle(Two, Two, Two, Two, Two));
        // A wild stands in for the run's symbol anywhere, even at its start; five wilds pay as
        // Wild at 200.
        AssertWin(Two, 3, 50, Middle(Two, W, Two, CardType.Type_J, CardType.Type_10));
        AssertWin(Two, 4, 60, Middle(W, W, Two, Two, CardType.Type_10));
        AssertWin(W, 5, 200, Middle(W, W, W, W, W));
        // A Bonus ends the run, so Two Two Two Bonus Two pays a run of three. A FreeSpin on reel 3
        // leaves only two, which don't pay, and a run not starting on reel 0 pays nothing.
        AssertWin(Two, 3, 50, Middle(Two, Two, Two, CardType.Bonus, Two));
        Assert.Empty(Middle(Two, Two, CardType.FreeSpin, Two, Two));
        Assert.Empty(Middle(CardType.Type_10, Two, Two, Two, Two));
    }

    [Fact]
    public void JudgeRewardCountsSpecialSymbolsAnywhereWithTheirCaps()
    {
        // Bonus needs three anywhere and is capped at 5. A single Scroll counts as 4. Jackpot
        // needs more than two and is capped at 5.
        Assert.Null(Special(CardType.Bonus, 2));
        Assert.Equal(3, Special(CardType.Bonus, 3).WinNum);
        Assert.Equal(5, Special(CardType.Bonus, 7).WinNum);
        Assert.Equal(4, Special(CardType.Scroll, 1).WinNum);
        Assert.Null(Special(CardType.Jackpot, 2));
        Assert.Equal(4, Special(CardType.Jackpot, 4).WinNum);
        Assert.Equal(5, Special(CardType.Jackpot, 8).WinNum);

        // With checkFreeSpin false there is no FreeSpin win and FreeSpinTime stays 0. With it
        // true, 3, 4 and 9 symbols give 5, 10 and 15 spins, and each is added on: 5 + 10 + 15 =
        // 30.
        Assert.Null(Special(CardType.FreeSpin, 4, false));
        Assert.Equal(0, MC.FreeSpinTime);
        Assert.Equal(5, Special(CardType.FreeSpin, 3).FreeSpinTimes);
        Assert.Equal(10, Special(CardType.FreeSpin, 4).FreeSpinTimes);
        Assert.Equal(15, Special(CardType.FreeSpin, 9).FreeSpinTimes);
        Assert.Equal(30, MC.FreeSpinTime);
    }

    [Fact]
    public void GetWinCoinsPaysTheSummedMultiplesPerLineOfTheBet()
    {
        MC.WinResultList = new List<SpinWinLine>
        {
            new SpinWinLine { WinMultiple = 50, WinLine = MC.RewardLines[0] },
            new SpinWinLine { WinMultiple = 10, WinLine = MC.RewardLines[1] },
            new SpinWinLine(CardType.Bonus, 3) { WinLine = new int[1] },
        };
        MC.BetCoinsNow = 1900;
        // 76 is the 1900 bet spread over 25 lines. The multiples 50 + 10 = 60 give 4560, and the
        // Bonus entry adds nothing; an empty list pays 0.
        Assert.Equal(60 * 76, MC.GetWinCoins());
        MC.WinResultList.Clear();
        Assert.Equal(0, MC.GetWinCoins());
    }

    [Fact]
    public void PaybackAboveTheLevelsBandTakesWildsOffTheFirstReelsAndFreeSpinsOffTheRest()
    {
        CardsTypeSetting setting = MC.GetComponent<CardsTypeSetting>();
        // With scroll turned off, the rigged strips land as filled.
        MC.Dele_OnSpinInit += () => setting.perCent_Scroll = 0;
        CardType[][] strips = { setting.Stack_01, setting.Stack_02, setting.Stack_03, setting.Stack_04, setting.Stack_05 };
        // Wilds go on the first two reels, where stripping takes them off.
        CardType[] reels = { W, W, CardType.Type_10, CardType.Type_J, CardType.Type_Q };
        // level, payback, wilds kept
        (int, double, bool)[] cases = { (5, 2.0, true), (6, 1.4, true), (6, 1.6, false), (11, 0.93, true), (11, 1.0, false), (30, 0.93, false) };
        foreach ((int level, double payBack, bool kept) in cases)
        {
            if (level == 30)
            {
                // For the last case the later reels carry FreeSpin, so stripping is also checked
                // on reels 2 to 4.
                reels = new[] { W, W, CardType.FreeSpin, CardType.FreeSpin, CardType.FreeSpin };
            }
            for (int i = 0; i < 5; i++)
            {
                Array.Fill(strips[i], reels[i]);
            }
            Data.PlayerLevel = level;
            MachineController.totalCost = 1000000000;
            // Setting the win to payBack times the cost makes the running ratio exactly payBack;
            // at 1.6 that is 1,600,000,000 won for 1,000,000,000 spent.
            MachineController.totalWin = (long)(payBack * MachineController.totalCost);
            Do("click SpinButton");
            for (int i = 0; i < 5; i++)
            {
                // Only wilds on reels 0 and 1 and FreeSpin on reels 2 to 4 can be stripped, and
                // any other reel must land unchanged.
                bool strippable = reels[i] == (i <= 1 ? W : CardType.FreeSpin);
                Assert.Equal(kept || !strippable, Array.TrueForAll(MC.SlotsList_Result[i], t => t == reels[i]));
            }
            Do("wait 8");
            Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
        }
        // The FreeSpin symbols were stripped at level 30, so no free spins were awarded.
        Assert.Equal(0, MC.FreeSpinTime);
    }

    [Fact]
    public void AddExpStopsAtTheTopLevelAndThePiggyBankAtItsCap()
    {
        // The piggy bank is set 5 below its maximum, and a spin's share of the bet stops at the
        // maximum; a direct set of 1,200,000 is held to 1,000,000.
        Data.PiggyBankCoins = Data.PiggyBankMax - 5;
        Do("click SpinButton");
        Assert.Equal(Data.PiggyBankMax, Data.PiggyBankCoins);
        Data.PiggyBankCoins = 1200000;
        Assert.Equal(1000000, Data.PiggyBankCoins);

        // Three levels' worth of experience from 119 stops at level 120, with experience held at
        // the full need; more experience changes nothing there.
        Data.PlayerLevel = 119;
        Data.AddExp(Data.ExpToLevelUp * 3);
        Assert.Equal(120, Data.PlayerLevel);
        Assert.Equal(Data.ExpToLevelUp, Data.PlayerExp);
        Data.AddExp(1000);
        Assert.Equal(120, Data.PlayerLevel);
        Assert.Equal(Data.ExpToLevelUp, Data.PlayerExp);
    }

    [Fact]
    public void ToValueShortensLargeNumbersWithoutTrailingZeros()
    {
        // Values below 10000 stay as digits; K, M and B drop digits instead of rounding. So 45678
        // gives 45K and 1234567 gives 1.234M (not 1.235M), and trailing zeros are trimmed, as in
        // 1.05M and 10B.
        Assert.Equal("9999", 9999.ToValue());
        Assert.Equal("10K", 10000.ToValue());
        Assert.Equal("45K", 45678.ToValue());
        Assert.Equal("100K", 100000.ToValue());
        Assert.Equal("1M", 1000000.ToValue());
        Assert.Equal("1.05M", 1050000.ToValue());
        Assert.Equal("1.234M", 1234567.ToValue());
        Assert.Equal("100M", 100000000.ToValue());
        Assert.Equal("2.05B", 2050000000L.ToValue());
        Assert.Equal("10B", 10000000000L.ToValue());
        Assert.Equal("9999", 9999L.ToValue());
    }

    [Fact]
    public void ChangeValueCountsUpInStepsThenCallsBackAndANewCountReplacesTheOld()
    {
        Text text = Find<Text>("Bottom/WinCoinsText");
        text.text = "1,000";
        int firstCalls = 0, calls = 0;
        // The second count replaces the first, whose callback never runs. From 1,000 to 2,000 in 4
        // steps is 250 a step, so the first step shows 1,250.
        Tools.Instance().ChangeValue(text, 9000L, 4, () => firstCalls++);
        Tools.Instance().ChangeValue(text, 2000L, 4, () => calls++);
        Do("wait 0.07");
        Assert.Equal("1,250", text.text);
        Do("wait 0.5");
        Assert.Equal("2,000", text.text);
        Assert.Equal((0, 1), (firstCalls, calls));

        // Counting down to zero ends on the text "0".
        Tools.Instance().ChangeValue(text, 0, 2);
        Do("wait 0.2");
        Assert.Equal("0", text.text);
    }
}
