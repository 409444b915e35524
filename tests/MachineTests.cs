using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

/// <summary>Issue 4: the slot machine's jobs, each through the console as a player would do them.</summary>
public class MachineTests : GameTest
{
    static MachineController MC
    {
        get { return MachineController.curMachine; }
    }

    /// <summary>Every card at its home place showing its TypeOfCard's face.</summary>
    static void AssertLanded()
    {
        for (int i = 0; i < 5; i++)
        {
            Transform stack = GameObject.Find("Stack" + (i + 1)).transform;
            Assert.Equal(125f, stack.localPosition.y);
            for (int k = 0; k < 4; k++)
            {
                CardScript card = stack.GetChild(k).GetComponent<CardScript>();
                Assert.Equal(125f - 125f * k, card.transform.localPosition.y);
                Assert.Equal(card.TypeOfCard.ToString(), card.CardImage.sprite.name);
            }
        }
    }

    [Fact]
    public void SpinTakesTheBetLandsEveryCardAndCreditsTheWinOnce()
    {
        Do("wait 3", "click Level1", "wait 3");
        for (int n = 0; n < 6; n++)
        {
            long coins = Data.TotalCoins;
            int exp = Data.PlayerExp;
            Do("click SpinButton", "wait 12");
            Console.WriteLine("spin " + n + " win " + MC.WinCoinsNow + " state " + MC.StateOfSpin + " coins " + (Data.TotalCoins - coins));
            Assert.Equal(SpinStates.Idle, MC.StateOfSpin);
            Assert.Equal(coins - 1700 + MC.WinCoinsNow, Data.TotalCoins);
            AssertLanded();
        }
    }
}
