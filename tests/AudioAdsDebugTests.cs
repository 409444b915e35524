/*
 * Drives the game through the shared GameTest helpers (Do takes scripted clicks, waits, key
 * presses and messages, Find looks objects up) and checks audio, ads and the debug tools by
 * reading engine state afterwards. Audio is observed through the AudioSource components under
 * GameManager, summarised by Playing as a comma-separated list of clip names. Ad behaviour is
 * counted from log messages through Logged. Debug keys are checked through Time.timeScale,
 * PlayerPrefs, scene objects, Engine.Errors and the overlay text returned by Player.Screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 9: music and effects, SoundManager, ads, the debug keys and TestTool's on-screen log.</summary>
public class AudioAdsDebugTests : GameTest
{
    /// <summary>AudioManager's sources on GameManager: the music first, then one per running effect.</summary>
    static AudioSource[] Sources()
    {
        return GameObject.Find("GameManager").GetComponentsInChildren<AudioSource>();
    }

    static string Playing()
    {
        // Muted sources still count as playing and are tagged, so "lobby,panelShow,btnClick" lists
        // the music followed by the running effects, while "lobby(mute)" means the music plays
        // silenced.
        return string.Join(",", Sources().Where(s => s.isPlaying).Select(s => s.clip.name + (s.mute ? "(mute)" : "")));
    }

    static int Logged(string line, Action act)
    {
        int count = 0;
        // Counts only messages equal to line in full, and the total is returned as soon as act
        // finishes, so it covers just what act logged.
        Application.logMessageReceived += (log, stack, type) => count += log == line ? 1 : 0;
        act();
        return count;
    }

    [Fact]
    public void LobbyMusicEffectsAndTogglesHoldIntoTheMachine()
    {
        Do("wait 3");
        Assert.Equal("lobby", Playing());

        Do("click BtnDailyBonus");
        Assert.Equal("lobby,panelShow,btnClick", Playing());
        Do("wait 2");
        // Two seconds later the effect sources are gone and only the music source remains, so
        // finished effects take their AudioSource away with them.
        Assert.Single(Sources());

        Do("click BtnMenu", "click LobbyUI/BtnMusic", "click LobbyUI/BtnSound");
        Assert.Equal("music_off", Find<Image>("LobbyUI/BtnMusic").sprite.name);
        Assert.Equal("sound_off", Find<Image>("LobbyUI/BtnSound").sprite.name);
        // Muting leaves the music playing but silenced rather than stopping it.
        Assert.Equal("lobby(mute)", Playing());

        Do("click BtnDailyBonus", "click Level1", "wait 3");
        // The mute setting carries across the scene change: the level's track starts muted, and
        // the game menu's button shows the off sprite.
        Assert.Equal("Level1(mute)", Playing());
        Do("click BtnMenu");
        Assert.Equal("music_off", Find<Image>("GameUI/BtnMusic").sprite.name);
        Do("click GameUI/BtnMusic");
        Assert.Equal("music_on", Find<Image>("GameUI/BtnMusic").sprite.name);
        Assert.False(Sources()[0].mute);
    }

    [Fact]
    public void SceneChangeStopsTheMusicAndRunningEffects()
    {
        Do("wait 3", "click BtnShop", "click Level1");
        // Right after the switch nothing plays, not even the effects started by the clicks; the
        // level's track starts within 3 s.
        Assert.Equal("", Playing());
        Do("wait 3");
        Assert.Equal("Level1", Playing());
        Assert.Single(Sources());
    }

    [Fact]
    public void SoundManagerFadesToANewTrackAndPlaysClipsUnlessMuted()
    {
        Do("wait 3");
        SoundManager sound = Find<SoundManager>("SoundManager");
        Do("send SoundManager PlayBg lobby2", "wait 2");
        Assert.Equal("lobby2", sound.bgSource.clip.name);
        Assert.True(sound.bgSource.isPlaying);
        Assert.Equal(0.7f, sound.bgSource.volume, 2);

        // Switching tracks fades: 0.5 s in, the old clip is still on but turned down; by 1 s the
        // new clip has started near silence; 2 s after the request it is back at 0.7.
        Do("send SoundManager PlayBg bonus", "wait 0.5");
        Assert.Equal("lobby2", sound.bgSource.clip.name);
        Assert.InRange(sound.bgSource.volume, 0.1f, 0.5f);
        Do("wait 0.5");
        Assert.Equal("bonus", sound.bgSource.clip.name);
        Assert.InRange(sound.bgSource.volume, 0f, 0.2f);
        Do("wait 1");
        Assert.Equal(0.7f, sound.bgSource.volume, 2);

        // Asking for the clip that is already playing leaves the volume at 0.7, with no fade.
        Do("send SoundManager PlayBg bonus", "wait 0.5");
        Assert.Equal(0.7f, sound.bgSource.volume, 2);

        Do("send SoundManager PlayClip btnClick", "wait 0.1");
        Assert.True(sound.clipSource.isPlaying);
        Do("wait 2");
        // Muting clipSource directly makes PlayClip skip playing, so isPlaying stays false.
        sound.clipSource.mute = true;
        Do("send SoundManager PlayClip btnClick", "wait 0.1");
        Assert.False(sound.clipSource.isPlaying);
    }

    [Fact]
    public void RewardedVideoButtonsCredit10000CoinsWithTheCoinFlight()
    {
        Do("wait 3", "click BtnVideo");
        // Each reward button adds 10000: 80000 after BtnVideo, 90000 after BtnRewardVideo, and
        // once the coin flight has finished the top bar shows the total with a thousands
        // separator.
        Assert.Equal(80000, Data.TotalCoins);
        Assert.True(GameObject.Find("AnimTool/CoinParent").transform.GetChild(0).gameObject.activeSelf);
        Do("click BtnRewardVideo", "wait 3");
        Assert.Equal(90000, Data.TotalCoins);
        Assert.Equal("90,000", Find<Text>("Top/TotalCoinsView").text);
    }

    [Fact]
    public void InterstitialsShowAboutOnceInThreeUntilAdsAreCleared()
    {
        Do("wait 3");
        const string shown = "HandleInterstitialOpened event received";
        int before = Logged(shown, () => Do(Enumerable.Repeat("click BtnInsert", 12).ToArray()));
        // Twelve clicks at about one in three would give four shows; the range from 2 to 7 leaves
        // room for chance.
        Assert.InRange(before, 2, 7);

        Do("send ADManager ShowBanner");
        Assert.True(ADManager.instance.bannerView.IsLoaded());
        // After ClearAds the banner is gone, interstitials stop, and ShowBanner no longer loads a
        // banner.
        Do("send ADManager ClearAds");
        Assert.False(ADManager.instance.bannerView.IsLoaded());
        int after = Logged(shown, () => Do(Enumerable.Repeat("click BtnInsert", 12).ToArray()));
        Assert.Equal(0, after);
        Assert.Equal(0, Logged("HandleAdLoaded event received", () => Do("send ADManager ShowBanner")));
    }

    [Fact]
    public void DebugKeysInTheLobby()
    {
        Do("wait 3", "key W");
        // W speeds time up twentyfold; S restores normal speed.
        Assert.Equal(20f, Time.timeScale);
        Do("key S");
        Assert.Equal(1f, Time.timeScale);

        Assert.True(GameObject.Find("Levels/Level4/Lock") != null);
        Do("key P");
        // P takes level 4's lock out of the scene.
        Assert.True(GameObject.Find("Levels/Level4/Lock") == null);

        Do("key V", "wait 1");
        // V raises the player level to 2; within a second both the lobby's level text and the
        // saved PlayerLevel show it.
        Assert.Equal("2", Find<Text>("Top/LevelView").text);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        Do("key R");
        Assert.False(PlayerPrefs.HasKey("PlayerLevel"));
        // R reports the wipe as an error on purpose.
        Assert.Equal("++++++++++清除数据++++++++++", Engine.Errors.Single());
        // The expected error is removed once checked, leaving Engine.Errors empty.
        Engine.Errors.Clear();
    }

    [Fact]
    public void OverlayShowsTheLast16LogLinesButNoErrors()
    {
        Do("wait 3");
        for (int i = 0; i < 6; i++)
        {
            Do("click BtnVideo");
        }
        Do("key R");
        Engine.Errors.Clear();
        // Only overlay lines count, those starting "GUI: " on the rendered screen, each trimmed of
        // trailing whitespace before it is compared.
        string[] gui = Player.Screen().Split('\n').Where(l => l.StartsWith("GUI: ")).ToArray();
        // The overlay holds only the last 16 lines, and the error logged by R is not among them.
        Assert.Equal(16, gui.Length);
        Assert.Equal("GUI: 我被你打印出来了", gui[0].TrimEnd());
        Assert.Equal("GUI: 我打印出来了", gui[1].TrimEnd());
        Assert.Equal("GUI: 我被你打印出来了", gui[15].TrimEnd());
    }

    static string TopRow()
    {
        // Reads the sprite of Card1 in Stack1 to Stack5, giving a row such as
        // "Type_J,Type_J,Type_J,Type_J,Type_J".
        return string.Join(",", Enumerable.Range(1, 5).Select(n => Find<Image>("Stack" + n + "/Card1").sprite.name));
    }

    [Fact]
    public void ForcedTopRowKeysActOnTheNextSpinAndQLogsTheStats()
    {
        Do("wait 3", "click Level1", "wait 3", "key G", "key K", "click SpinButton", "wait 5");
        // Several flags: the last one checked (five of a kind) wins, and all are used up.
        Assert.Equal("Type_J,Type_J,Type_J,Type_J,Type_J", TopRow());
        Assert.False(TestTool.isNeedBigWin || TestTool.isNeedFiveKind);
        Do("key Q");
        // Q writes the spin statistics as the last overlay line, here after a single spin.
        Assert.Equal("GUI: SPIN次数：1 中奖率：1 回收比：0", Player.Screen().TrimEnd().Split('\n').Last().TrimEnd());
    }
}
