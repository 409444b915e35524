using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 6: the machine level features of Level4, Level5, Level7, Level8 and Level9.</summary>
public class LevelFeatureTests : GameTest
{
    static MachineController Mc
    {
        get { return MachineController.curMachine; }
    }

    /// <summary>Raises the player to the level (key V), takes the locks off (key P) and enters it.</summary>
    static void Enter(string level, int ups)
    {
        Do("wait 3");
        for (int i = 0; i < ups; i++)
        {
            Do("key V");
        }
        Do("key P", "click " + level, "wait 3");
        Data.TotalCoins = 10000000;
    }

    /// <summary>Spins (forcing a top row with the TestTool key, if given) and plays on until the
    /// machine is idle with no free spins left.</summary>
    static void Spin(string key = null)
    {
        if (key != null)
        {
            Do("key " + key);
        }
        Do("click SpinButton");
        Settle();
    }

    static void Settle()
    {
        Until(() => Mc.StateOfSpin == SpinStates.Idle && Mc.FreeSpinTime == 0);
    }

    /// <summary>Plays on at 10x speed (not key W's 20x: a 0.2 s tween would end before its Start),
    /// starting the map or picking a chest when they open, until done.</summary>
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 20000 && !done(); i++)
        {
            Time.timeScale = 10;
            Do("wait 0.05");
            if (Active("BtnStartCollect"))
            {
                Do("click BtnStartCollect");
            }
            if (Active("QuickBonus/Chest00"))
            {
                Do("click QuickBonus/Chest00");
            }
        }
        Time.timeScale = 1;
    }

    [Fact]
    public void Level4MeterFillsAtTopBetThenBoostsFivePaidSpins()
    {
        Enter("Level4", 3);
        for (int i = 0; i < 19; i++)
        {
            Spin();
        }
        Assert.Equal("19/20", Txt("Meter/MeterRate"));
        Do("key F", "click SpinButton"); // the 20th paid spin wins free spins: they neither fill nor use the meter
        Assert.Equal("20/20", Txt("Meter/MeterRate"));
        Settle();
        Assert.Equal("20/20", Txt("Meter/MeterRate"));
        Assert.Equal(1, Find<Image>("Meter/MeterFill").fillAmount);

        Do("key K", "click SpinButton");
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        Assert.Equal((4 * Mc.GetWinCoins()).ToString("N0"), Txt("Bottom/WinCoinsText"));
        Settle();
        for (int i = 0; i < 3; i++)
        {
            Spin();
        }
        Assert.Equal("20/20", Txt("Meter/MeterRate"));
        Spin();
        Do("wait 1.2");
        Assert.Equal("0/20", Txt("Meter/MeterRate"));
        Assert.Equal(0, Find<Image>("Meter/MeterFill").fillAmount);
    }

    [Fact]
    public void Level5WildTurnsItsReelIntoALongWildAndRescores()
    {
        Enter("Level5", 4);
        long coins = Data.TotalCoins;
        Do("key G", "click SpinButton", "wait 3");
        for (int i = 1; i <= 5; i++)
        {
            Assert.True(Active("Machine/LongWild" + i));
        }
        Assert.Equal(coins - 2400, Data.TotalCoins); // not yet credited
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        // every reel wild: 25 lines of five wilds at 200 x 96 a line
        Assert.Equal("480,000", Txt("Bottom/WinCoinsText"));
        Assert.Equal(coins - 2400 + 480000, Data.TotalCoins);
        Settle();
        Do("click SpinButton");
        Assert.False(Active("Machine/LongWild1"));
        Settle();

        // five FreeSpin symbols and a wild reel: the rescore pays the lines, the spins count once
        Rig(CardType.Type_10, CardType.Type_10, CardType.Type_10, CardType.Type_10, CardType.Wild);
        coins = Data.TotalCoins;
        Do("key F", "click SpinButton");
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        Assert.True(Active("Machine/LongWild5"));
        Assert.Equal("15", Txt("Bottom/FreeSpinBadge/FreeSpinView"));
        Assert.Equal(coins - 2400 + 6912, Data.TotalCoins);
    }

    [Fact]
    public void Level7MultiplierReelRollsAfterAWinThenMultipliesIt()
    {
        Enter("Level7", 6);
        long coins = Data.TotalCoins;
        Do("key K", "click SpinButton", "wait 3.5");
        Assert.Equal(SpinStates.OnStop, Mc.StateOfSpin); // the machine waits for the reel
        Assert.Equal(coins - 3000, Data.TotalCoins);
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        int bet = int.Parse(Find<Image>("BetReel/BetCard3").sprite.name.Substring(5));
        Assert.InRange(bet, 2, 7);
        Assert.Equal(bet * Mc.GetWinCoins(), Mc.WinCoinsNow);
        Assert.Equal(Mc.WinCoinsNow.ToString("N0"), Txt("Bottom/WinCoinsText"));
        Assert.Equal(coins - 3000 + Mc.WinCoinsNow, Data.TotalCoins);
    }

    [Fact]
    public void Level7MultiplierOddsStayWithinTwoToSeven()
    {
        Enter("Level7", 6);
        Level7Ctrl ctrl = Mc.GetComponent<Level7Ctrl>();
        MethodInfo roll = typeof(Level7Ctrl).GetMethod("SetRandomBet", BindingFlags.NonPublic | BindingFlags.Instance);
        int[] seen = new int[8];
        for (int i = 0; i < 2000; i++)
        {
            Mc.WinCoinsNow = 1;
            roll.Invoke(ctrl, null);
            seen[ctrl.curBet]++;
            Assert.Equal(ctrl.curBet, Mc.WinCoinsNow);
        }
        Assert.Equal(0, seen[0] + seen[1]);
        Assert.InRange(seen[2], 500, 700);   // 30%
        Assert.InRange(seen[7], 50, 150);    // 5%
        Assert.True(seen[3] > seen[6] && seen[6] > seen[7]);
    }

    [Fact]
    public void Level8FiveEggsStartAHundredFreeSpins()
    {
        Enter("Level8", 7);
        Do("click BtnEggTip");
        Assert.True(Active("EggTip"));
        Do("click BtnEggTipClose");
        Assert.False(Active("EggTip"));

        Spin("F");
        Assert.True(Active("Eggs/Egg1/EggFull1") && !Active("Eggs/Egg2/EggFull2"));
        Assert.Equal(1, Find<Image>("Eggs/Egg1").color.a); // faded in
        Assert.True(Active("Bottom/BetMask"));
        Assert.Equal(0, Mc.FreeSpinTime);
        for (int i = 0; i < 3; i++)
        {
            Spin("F");
        }
        Do("key F", "click SpinButton");
        Until(() => Mc.FreeSpinTime > 0);
        Assert.True(Active("Eggs/Egg5/EggFull5"));
        Assert.Equal(100, Mc.FreeSpinTime);
        Do("key F"); // three FreeSpin symbols in the bonus add one spin
        Until(() => Mc.StateOfSpin == SpinStates.OnSpin);
        Assert.Equal(100, Mc.FreeSpinTime);
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        Mc.FreeSpinTime = 1; // its last spin comes next: free spins there add one spin too
        Do("key F");
        Until(() => Mc.StateOfSpin == SpinStates.OnSpin);
        Assert.Equal(1, Mc.FreeSpinTime);
        Settle();
        Assert.False(Active("Eggs/Egg1/EggFull1") || Active("Eggs/Egg5/EggFull5"));
        Assert.False(Active("Bottom/BetMask"));
    }

    [Fact]
    public void Level8PaybackSimulationLaysNoEgg()
    {
        Enter("Level8", 7);
        bool done = false;
        Application.logMessageReceived += (text, trace, type) => done |= text.StartsWith("返还率为：");
        Do("key T");
        for (int i = 0; i < 60 && !done; i++)
        {
            Do("wait 1");
        }
        Assert.True(done);
        Rig(CardType.Type_A, CardType.Type_K, CardType.Type_Q, CardType.Type_J, CardType.Type_10);
        Spin();
        Assert.False(Active("Eggs/Egg1/EggFull1"));
    }

    [Fact]
    public void Level9CascadeCreditsBothWinsAndShowsTheirTotal()
    {
        Enter("Level9", 8);
        long coins = Data.TotalCoins;
        Do("key K", "click SpinButton");
        Until(() => Mc.StateOfSpin == SpinStates.OnStop);
        Assert.Equal(CardType.Wild, Mc.SlotsList_Result[2][1]);
        long first = Mc.WinCoinsNow;
        Assert.True(first > 0);
        Assert.Equal(coins - 3500 + first, Data.TotalCoins);
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        Assert.Equal(CardType.Wild, Mc.SlotsList_Result[2][1]);
        long second = Mc.WinCoinsNow;
        Assert.Equal(coins - 3500 + first + second, Data.TotalCoins);
        Do("wait 0.2");
        Assert.Equal((first + second).ToString("N0"), Txt("Bottom/WinCoinsText"));
        Settle();

        // five FreeSpin symbols on a winning board: the cascade's rescore counts the spins once
        Rig(CardType.Type_10, CardType.Type_10, CardType.Type_10, CardType.Type_10, CardType.Type_10);
        coins = Data.TotalCoins;
        Do("key F", "click SpinButton");
        Until(() => Mc.StateOfSpin == SpinStates.OnStop);
        first = Mc.WinCoinsNow;
        Assert.True(first > 0);
        Until(() => Mc.StateOfSpin == SpinStates.OnProcessing);
        Assert.Equal("15", Txt("Bottom/FreeSpinBadge/FreeSpinView"));
        Assert.Equal(coins - 3500 + first + Mc.WinCoinsNow, Data.TotalCoins);
    }
}
