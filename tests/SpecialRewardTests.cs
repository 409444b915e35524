using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpecialRewardTests : GameTest
{
    static void P(string s) { File.AppendAllText("/tmp/h5r/out.txt", s + "\n"); }
    static MachineController MC { get { return MachineController.curMachine; } }

    [Fact]
    public void Explore()
    {
        Do("wait 3", "click Level1", "wait 3", "key B", "wait 0.1", "click SpinButton", "wait 8");
        P("coins " + Data.TotalCoins + " win " + MC.WinCoinsNow + " bet " + MC.BetCoinsNow + " total " + MachineController.totalWin);
        Do("click Chest02", "wait 0.1");
        P("coins " + Data.TotalCoins + " win " + MC.WinCoinsNow + " bet " + MC.BetCoinsNow + " total " + MachineController.totalWin);
        Do("wait 3.5");
        P(Player.Screen());
    }
}
