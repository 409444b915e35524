/*
 * Runs the game from its start command through the loading screen into the lobby, into machines,
 * through both menus and back, checking a new player's coins, level and bet. Two tests restart the
 * engine: one resets it and reloads scene 0 with the same prefs file to show saved coins, level
 * and exp come back, and one feeds "quit" to Program.Main through standard input.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 3: the start command, entering a machine, the menus, back to the lobby, a restart.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void StartPassesTheLoadingScreenToTheLobbyOfANewPlayer()
    {
        // At 0.05 s the loading scene is still up; by 3 s the lobby shows a new player's 70,000
        // coins, level 1 and an empty progress bar.
        Do("wait 0.05");
        Assert.StartsWith("Scene: LoadingScene", Player.Screen());
        Do("wait 3");
        Assert.StartsWith("Scene: LobbyScene", Player.Screen());
        Assert.Equal("70,000", Find<Text>("Top/TotalCoinsView").text);
        Assert.Equal("1", Find<Text>("Top/LevelView").text);
        Assert.Equal(0, Find<Image>("Top/LevelProgress").fillAmount);
    }

    [Fact]
    public void OpenEntryLoadsItsMachineAndALockedOneStays()
    {
        // A locked entry keeps its lock and leaves the player in the lobby.
        Do("wait 3", "click Level4", "wait 3");
        Assert.True(Active("Level4/Lock"));
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);

        // An open entry passes through LoadingScene before Level1, whose bet shows 1700.
        Do("click Level1");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Do("wait 3");
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Assert.Equal("1700", Find<Text>("Bottom/BetCoinsText").text);
    }

    [Fact]
    public void MenuIsTheLobbyOneInTheLobbyAndTheGameOneInAMachineAndTheMaskClosesIt()
    {
        Do("wait 3", "click BtnMenu");
        Assert.True(Active("Top/LobbyUI") && !Active("Top/GameUI"));
        // Clicking the mask closes either menu together with the mask itself.
        Do("click MFMask");
        Assert.False(Active("Top/LobbyUI") || Active("Top/MFMask"));

        Do("click Level1", "wait 3", "click BtnMenu");
        Assert.True(Active("Top/GameUI") && !Active("Top/LobbyUI"));
        Do("click MFMask");
        Assert.False(Active("Top/GameUI") || Active("Top/MFMask"));
    }

    [Fact]
    public void GameMenuLobbyButtonLeavesAtOnceWithNoMapPieces()
    {
        // With no map pieces there is no exit tip; leaving goes straight through LoadingScene.
        Do("wait 3", "click Level1", "wait 3", "click BtnMenu", "click BtnLobby");
        Assert.Equal("LoadingScene", SceneManager.GetActiveScene().name);
        Do("wait 3");
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RestartWithTheSamePrefsFileKeepsCoinsLevelAndExp()
    {
        // A fresh name for each run keeps saves of earlier runs out.
        string file = Path.Combine(Path.GetTempPath(), "h37_restart_" + Guid.NewGuid() + ".txt");
        Engine.PrefsFile = file;
        Do("wait 3", "key V", "click Level1", "wait 3", "click SpinButton", "wait 6");
        // What was saved (the texts may still be counting up a win).
        long coins = Data.TotalCoins;
        int exp = Data.PlayerExp;
        Assert.True(exp > 0);
        // No engine errors may occur before the restart.
        Assert.Empty(Engine.Errors);

        // Resetting and then loading scene 0 with the same prefs file acts as a restart that reads
        // back what was saved; Step runs its first frame.
        Engine.Reset();
        Engine.PrefsFile = file;
        Scenes.RegisterAll();
        SceneManager.LoadScene(0);
        Engine.Step();
        Do("wait 3");
        // Deleted before the assertions, so the temp file is removed even if one of them fails.
        File.Delete(file);
        Assert.Equal(coins.ToString("N0"), Txt("Top/TotalCoinsView"));
        Assert.Equal("2", Txt("Top/LevelView"));
        // Progress is exp / ExpToLevelUp, compared to three decimal places.
        Assert.Equal((float)exp / Data.ExpToLevelUp, Find<Image>("Top/LevelProgress").fillAmount, 3);
    }

    [Fact]
    public void QuitAloneEndsCleanly()
    {
        Engine.Reset();
        // Standard input holds a single "quit", after which Main returns with StartScene active.
        Console.SetIn(new StringReader("quit\n"));
        Program.Main(new string[0]);
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EveryMachineLoadsFromItsUnlockedEntryAndLeadsBack()
    {
        // Each listed machine must load from its entry and return to the lobby, with key P sent
        // before each entry.
        Do("wait 3", "key V", "key V");
        foreach (string level in new[] { "Level1", "Level4", "Level5", "Level7", "Level8", "Level9" })
        {
            Do("key P", "click " + level, "wait 3");
            Assert.Equal(level, SceneManager.GetActiveScene().name);
            Do("click BtnMenu", "click BtnLobby", "wait 3");
            Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        }
    }
}
