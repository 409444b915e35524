/*
 * Plays Level1 through console commands as a player would: spins, stops, holds, bet buttons, free
 * spins, win banners, level-up, the pay table, tube lights and the payback run. Most tests first
 * fill each reel strip with one symbol through EnterRigged so the outcome is known. Checks cover
 * coins, experience, the piggy bank, UI text and sprites, and card positions followed frame by
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 4: the slot machine's jobs, each through the console as a player would do them.</summary>
public class MachineTests : GameTest
{
    /// <summary>
    /// One different symbol on each reel, so a rigged spin has no line win of its own.
    /// </summary>
    static readonly CardType[] NoWin = { CardType.Type_A, CardType.Type_K, CardType.Type_Q, CardType.Type_J, CardType.Type_10 };

    static MachineController MC
    {
        get { return MachineController.curMachine; }
    }

    static StackScript Stack(int i)
    {
        // Reel objects are named Stack1 to Stack5, while i counts from 0.
        return Find<StackScript>("Stack" + (i + 1));
    }

    /// <summary>Every card at its home place showing its TypeOfCard's face.</summary>
    static void AssertLanded()
    {
        for (int i = 0; i < 5; i++)
        {
            // A landed reel sits at y 125, with its four cards at 125, 0, -125 and -250.
            Assert.Equal(125f, Stack(i).transform.localPosition.y);
            for (int k = 0; k < 4; k++)
            {
                CardScript card = Stack(i).CardsList[k].GetComponent<CardScript>();
                Assert.Equal(125f - 125f * k, card.transform.localPosition.y);
                // Each card's sprite name must match its type's name, so the face shown is the one
                // the type says.
                Assert.Equal(card.TypeOfCard.ToString(), card.CardImage.sprite.name);
            }
        }
    }

    /// <summary>Runs frames, failing if two cards of a reel ever come near each other: none runs through another.</summary>
    static void RunWithoutCrossing(float seconds)
    {
        // Counts a second as 60 engine steps. Cards rest 125 apart, so any two cards closer than
        // 60 means one has passed through another.
        for (int f = 0; f < seconds * 60; f++)
        {
            Engine.Step();
            for (int i = 0; i < 5; i++)
            {
                List<GameObject> cards = Stack(i).CardsList;
                foreach (GameObject a in cards)
                {
                    foreach (GameObject b in cards)
                    {
                        Assert.True(a == b || Math.Abs(a.transform.localPosition.y - b.transform.localPosition.y) > 60);
                    }
                }
            }
        }
    }

    [Fact]
    public void SpinTakesTheBetLandsLeftToRightAndCreditsTheWinOnce()
    {
        EnterRigged(NoWin);
        // The 1700 bet is taken at the press. Experience grows by the bet, and the piggy bank by a
        // hundredth of it (17). Raising the bet is disabled while the reels spin.
        Do("key K", "click SpinButton", "wait 0.1");
        Assert.Equal(70000 - 1700, Data.TotalCoins);
        Assert.Equal(1700, Data.PlayerExp);
        Assert.Equal(17, Data.PiggyBankCoins);
        Assert.False(Find<Button>("AddBet").enabled);

        Do("wait 1.4");
        // By 1.5 s the first reel has stopped while the fifth still turns, so reels land from left
        // to right.
        Assert.False(Stack(0).CanAnima);
        Assert.True(Stack(4).CanAnima);

        RunWithoutCrossing(2.5f);
        AssertLanded();
        Assert.Equal("680", Find<Text>("Bottom/WinCoinsText").text);
        LineRenderer line = Find<LinesController>("Lines").GetComponentsInChildren<LineRenderer>()[0];
        Assert.Equal(125f, line.GetPosition(3).y);
        Do("wait 1.5");
        // After the win is shown, a card outside the winning line is greyed.
        Assert.Equal(Color.grey, Find<Image>("Stack5/Card3").color);

        Do("wait 10");
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
        Assert.True(Find<Button>("AddBet").enabled);
        // The 680 win is credited once by the time the machine is idle again.
        Assert.Equal(70000 - 1700 + 680, Data.TotalCoins);
    }

    [Fact]
    public void SpinWithFewerCoinsThanTheBetOpensTheShopAndTakesNothing()
    {
        Do("wait 3", "click Level1", "wait 3");
        // With fewer coins than the 1700 bet, the shop opens, no coins are taken and the machine
        // stays idle.
        Data.TotalCoins = 1000;
        Do("click SpinButton", "wait 2");
        Assert.True(Active("Top/ShopUI"));
        Assert.Equal(1000, Data.TotalCoins);
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
    }

    [Fact]
    public void SecondPressStopsAllReelsTogetherAfterAFifthOfASecond()
    {
        EnterRigged(NoWin);
        // A second press 0.3 s in doesn't stop the first reel at once; by 0.25 s after the press
        // every reel has stopped.
        Do("click SpinButton", "wait 0.3", "click SpinButton", "wait 0.1");
        Assert.True(Stack(0).CanAnima);
        Do("wait 0.15");
        for (int i = 0; i < 5; i++)
        {
            Assert.False(Stack(i).CanAnima);
        }
        RunWithoutCrossing(0.75f);
        AssertLanded();
        Do("wait 3");
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
    }

    [Fact]
    public void HoldingSpinAutospinsUntilTheNextPress()
    {
        EnterRigged(NoWin);
        int spins = 0;
        MC.Dele_OnSpinInit += () => spins++;
        // Holding the button for one second switches it to auto, and at least three spins start
        // within ten seconds.
        Do("hold SpinButton 1");
        Assert.Equal("spin_auto", Find<Image>("SpinButton").sprite.name);
        Do("wait 10");
        Assert.True(spins >= 3);

        // The next press ends autospin, and no further spin starts afterwards.
        Do("click SpinButton");
        Assert.Equal("spin_normal", Find<Image>("SpinButton").sprite.name);
        int stopped = spins;
        Do("wait 10");
        Assert.Equal(stopped, spins);
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
        AssertLanded();
    }

    [Fact]
    public void BetButtonsWalkTheBetListAndHideAtItsEnds()
    {
        // 1700 is the top bet, where AddBet hides; at 200, the bottom, ReduceBet hides.
        Do("wait 3", "click Level1", "wait 3", "click AddBet");
        Assert.False(Active("Bottom/AddBet"));
        Assert.Equal("1700", Find<Text>("Bottom/BetCoinsText").text);

        Do("click ReduceBet");
        Assert.True(Active("Bottom/AddBet"));
        Assert.Equal("1200", Find<Text>("Bottom/BetCoinsText").text);
        // Each jackpot pool shows 10, 20 and 40 times the 1200 bet.
        Assert.Equal("12,000", Find<Text>("JackpotPools/TxtMinor").text);
        Assert.Equal("24,000", Find<Text>("JackpotPools/TxtMajor").text);
        Assert.Equal("48,000", Find<Text>("JackpotPools/TxtSuper").text);

        Do("click ReduceBet", "click ReduceBet", "click ReduceBet");
        Assert.Equal("200", Find<Text>("Bottom/BetCoinsText").text);
        Assert.False(Active("Bottom/ReduceBet"));
        Do("click AddBet");
        Assert.True(Active("Bottom/ReduceBet"));
        Assert.Equal("700", Find<Text>("Bottom/BetCoinsText").text);
    }

    [Fact]
    public void FiveFreeSpinSymbolsGiveFifteenFreeSpinsWithTheirBackgroundAndMusic()
    {
        EnterRigged(NoWin);
        int spins = 0;
        MC.Dele_OnSpinInit += () => spins++;
        // Five FreeSpin symbols give 15 free spins. The free spins take no bet and win nothing on
        // these reels, so coins stay put.
        Do("key F", "click SpinButton", "wait 4");
        Assert.Equal("15", Find<Text>("Bottom/FreeSpinBadge/FreeSpinView").text);
        long coins = Data.TotalCoins;

        Do("wait 3");
        Assert.Equal(1f, Find<Image>("Tube/FreeSpinBg").color.a);
        AudioSource music = Array.Find(AudioManager.Instance().GetComponentsInChildren<AudioSource>(), s => s.clip != null && s.clip.name == "freeSpinBg");
        Assert.True(music.isPlaying);

        Do("wait 60");
        // Sixteen spin starts in all: the paid spin plus its 15 free spins.
        Assert.Equal(16, spins);
        Assert.Equal(coins, Data.TotalCoins);
        Assert.False(Active("Bottom/FreeSpinBadge"));
        Assert.Equal(0f, Find<Image>("Tube/FreeSpinBg").color.a);
        // After the free spins the machine's own background music is back on the music source.
        Assert.Equal(MC.BGM, music.clip);
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
    }

    [Fact]
    public void BigWinPlaysTheFiveOfAKindBannerThenEveryTierInTurnThenIdles()
    {
        // Five of a kind of Type_Five on every reel shows a win of 289,000.
        EnterRigged(CardType.Type_Five, CardType.Type_Five, CardType.Type_Five, CardType.Type_Five, CardType.Type_Five);
        Do("click SpinButton", "wait 3.5");
        Assert.Equal("289,000", Find<Text>("WinAnim/TxtWin").text);
        string[] shown = { "FiveOfKind", "BigWin", "MegaWin", "SuperWin" };
        for (int i = 0; i < shown.Length; i++)
        {
            Do("wait 2");
            // The first shown banner in list order must be this tier's, so each earlier banner has
            // gone by then.
            Assert.Equal(shown[i], Array.Find(shown, Active));
        }
        Do("wait 3");
        Assert.Null(Array.Find(shown, Active));
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
    }

    [Fact]
    public void LevelUpWrapsTheBarRaisesTheBetAndTipsTheUnlockedMachine()
    {
        Do("wait 3");
        // Starts at level 3 with 5000 experience, where the bet list tops out at 2000.
        Data.PlayerLevel = 3;
        Data.PlayerExp = 5000;
        EnterRigged(NoWin);
        Assert.Equal("2000", Find<Text>("Bottom/BetCoinsText").text);
        Transform tip = Find<UnLockLevel>("UnLockLevel").transform;
        float parked = tip.position.y;

        Do("key K", "click SpinButton", "wait 1");
        Assert.Equal("4", Find<Text>("Top/LevelView").text);
        Assert.Equal(0.175f, Find<Image>("Top/LevelProgress").fillAmount, 3);
        // the spin is staked at the bet it was pressed at
        Assert.Equal("2000", Find<Text>("Bottom/BetCoinsText").text);
        Assert.Equal(70000 - 2000, Data.TotalCoins);
        Assert.Equal(20, Data.PiggyBankCoins);
        Assert.Equal("icon_Level4", Find<Image>("UnLockLevel/Icon").sprite.name);
        // The unlock tip for Level4 slides 4 units down, then is back in place five seconds later.
        Assert.Equal(parked - 4, tip.position.y, 3);
        Do("wait 5");
        Assert.Equal(parked, tip.position.y, 3);

        Do("wait 10");
        Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
        Assert.Equal(70000 - 2000 + 800, Data.TotalCoins); // five J paid at 2000
        Assert.Equal("2200", Find<Text>("Bottom/BetCoinsText").text);
        // The level-up adds a seventh entry to the bet list.
        Assert.Equal(7, MC.BetList.Count);
    }

    [Fact]
    public void PayTableShowsEachSymbolsPaysAndTheLinesAndCloses()
    {
        Do("wait 3", "click Level1", "wait 3", "click BtnMenu", "click BtnPayTable");
        Assert.Equal("Type_10", Find<Image>("PayInfo1/Card").sprite.name);
        // Each symbol lists what 5, 4 and 3 in a run pay; PayInfo12 lists none.
        Assert.Equal("5 - 10, 4 - 5, 3 - 2", Find<Text>("PayInfo1/Pay").text);
        Assert.Equal("5 - 170, 4 - 120, 3 - 100", Find<Text>("PayInfo10/Pay").text);
        Assert.Equal("5 - 15, 4 - 10, 3 - 5", Find<Text>("PayInfo11/Pay").text);
        Assert.Equal("", Find<Text>("PayInfo12/Pay").text);
        Assert.Equal("Jackpot", Find<Image>("PayInfo15/Card").sprite.name);
        Assert.False(Active("UIPayTable/LinePanel"));

        Do("click BtnLines");
        Assert.False(Active("UIPayTable/PayPanel"));
        LineRenderer line = Find<LineRenderer>("LineGrid/WinLine4");
        // WinLine4 has 15 children and runs through rows at y 0, 0, -40, -80 and -80 across the
        // five reels.
        Assert.Equal(15, line.transform.childCount);
        float[] rows = { 0, 0, -40, -80, -80 };
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(rows[i], line.GetPosition(i).y);
        }
        Assert.True(Active("LineGrid/WinLine25"));

        // BtnLines toggles between the lines and the pay panel, and BtnPayClose hides the whole
        // pay table.
        Do("click BtnLines");
        Assert.True(Active("UIPayTable/PayPanel"));
        Do("click BtnPayClose");
        Assert.False(Active("UIPayTable"));
    }

    [Fact]
    public void TubeLightsBlinkAfterAWinAndStopOnTheNextSpin()
    {
        EnterRigged(NoWin);
        Image light = Find<Image>("Tube/LeftLight");
        // After a win the left light's alpha changes within half a second, so it blinks, and the
        // right light is not fully lit.
        Do("key K", "click SpinButton", "wait 3.8");
        float a = light.color.a;
        Do("wait 0.5");
        Assert.NotEqual(a, light.color.a);
        Assert.NotEqual(1f, Find<Image>("Tube/RightLight").color.a);

        Do("wait 4", "click SpinButton", "wait 1.5");
        // The next spin settles the lights at an alpha of 0.2, and they stay there.
        Assert.Equal(0.2f, light.color.a, 3);
        Do("wait 0.5");
        Assert.Equal(0.2f, light.color.a, 3);
    }

    [Fact]
    public void PaybackSimulationLogsItsFiguresOnceAndLeavesTheMachineSpinning()
    {
        List<string> logs = new List<string>();
        Do("wait 3", "click Level1", "wait 3");
        Application.logMessageReceived += (text, trace, type) => logs.Add(text);
        // A second T while the run goes on logs one further line, not a second start.
        Do("key T", "wait 1", "key T");
        Assert.Equal(new[] { "正在测试返还率...", "稍等..." }, logs);
        // Waits up to 60 s for the three figure lines that end the run.
        for (int i = 0; i < 60 && logs.Count < 5; i++)
        {
            Do("wait 1"); // 1000 spins a frame apart, and the free spins they win
        }
        Assert.StartsWith("标准差为：", logs[2]);
        Assert.StartsWith("中奖率为：", logs[3]);
        Assert.StartsWith("返还率为：", logs[4]);

        // A normal spin afterwards takes the usual 1700 from the starting 70000, so the run moved
        // no coins.
        Do("click SpinButton");
        Assert.Equal(70000 - 1700, Data.TotalCoins);
    }
}
