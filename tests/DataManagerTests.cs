/*
 * Checks a new player's starting coins and level, then that experience past the level-up need
 * raises the level once, keeps the 500 surplus and fires the level-up event once.
 */
using UnityEngine;
using Xunit;

public class DataManagerTests : GameTest
{
    [Fact]
    public void NewPlayerStartsWith70000CoinsAndLevelsUpPastTheNeed()
    {
        Engine.Reset();
        new GameObject("GameManager");
        DataManager data = DataManager.Instance();
        int levelUps = 0;
        data.Dele_PlayerLevelUp += () => levelUps++;
        Assert.Equal(70000, data.TotalCoins);
        Assert.Equal(1, data.PlayerLevel);

        data.AddExp(data.ExpToLevelUp + 500);

        Assert.Equal(2, data.PlayerLevel);
        Assert.Equal(500, data.PlayerExp);
        Assert.Equal(1, levelUps);
    }
}
