/*
 * Drives the lobby's daily bonus, time bonus and prize wheel through console clicks. Each test
 * writes the saved state into PlayerPrefs and reloads the lobby scene so the panels read it again.
 * Results are read back as UI text with invariant thousands separators, and as coin changes from
 * the 70000 a new player starts with.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 7: the lobby's daily bonus, time bonus and prize wheel.</summary>
public class LobbyBonusTests : GameTest
{
    static int Num(string path)
    {
        // Reads text such as "75,000" as 75000; only digits and thousands commas are allowed, so a
        // sign or a decimal point makes the parse throw.
        return int.Parse(Txt(path), NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
    }

    /// <summary>The saved time bonus: at step, due 5 s ago (or due in the given seconds).</summary>
    static void TimeBonusAt(int step, int dueIn = -5)
    {
        // collectCount is the step the time bonus has reached, from 0 up to 4 in these tests.
        PlayerPrefs.SetInt("collectCount", step);
        // nextSeconds is a time of day in seconds since local midnight: at 10:00:00 with the
        // default dueIn of -5 it stores 35995, a bonus that was due five seconds ago.
        PlayerPrefs.SetInt("nextSeconds", (int)DateTime.Now.TimeOfDay.TotalSeconds + dueIn);
    }

    static void DailyBonusAt(int level, int daysAgo)
    {
        PlayerPrefs.SetInt("curBonusLevel", level);
        // lastBonusDay is a day-of-year number, so a daysAgo of 1 means yesterday and 2 means a
        // missed day. A negative daysAgo stores a day later than today, which stands for the same
        // date a year earlier.
        PlayerPrefs.SetInt("lastBonusDay", DateTime.Now.DayOfYear - daysAgo);
    }

    /// <summary>Reloads the lobby, as a restart reaches it, reading the saved prefs again.</summary>
    static void Lobby()
    {
        // Loads the lobby scene by its build index. One Engine.Step lets its objects start and
        // read the prefs, and the wait lets the panels settle before a test clicks them.
        SceneManager.LoadScene(2);
        Engine.Step();
        Do("wait 1");
    }

    [Fact]
    public void DailyBonusPaysTheFirstDayOnceAndTicksIt()
    {
        // A first collect pays the day-1 amount of 5,000, so 70000 becomes 75000.
        Do("wait 3", "click BtnDailyBonus", "wait 1");
        Assert.Equal("5,000", Txt("DailyBonus/DailyBonusValue"));
        Do("click BtnDailyCollect", "wait 1");
        Assert.Equal(75000, Data.TotalCoins);
        Assert.True(Active("DailyBonus/Hooks/Hook1") && !Active("DailyBonus/Hooks/Hook2"));
        Assert.True(Active("DailyBonus/Today") && !Active("BtnDailyCollect"));

        // After a reload, a day already collected shows no collect button and a value of 0, so it
        // can't pay twice on the same day.
        Lobby();
        Do("click BtnDailyBonus", "wait 1");
        Assert.True(Active("DailyBonus/Today") && !Active("BtnDailyCollect"));
        Assert.Equal("0", Txt("DailyBonus/DailyBonusValue"));
    }

    /// <summary>
    /// Returns only the coins that one collect adds, after seeding the streak level and the last
    /// collect day.
    /// </summary>
    static long CollectDaily(int level, int daysAgo)
    {
        DailyBonusAt(level, daysAgo);
        Lobby();
        long coins = Data.TotalCoins;
        Do("click BtnDailyBonus", "wait 1", "click BtnDailyCollect");
        return Data.TotalCoins - coins;
    }

    [Fact]
    public void DailyStreakGrowsDayByDayStopsAtTheSeventhAndRestartsOnAMissedDay()
    {
        // Level 3 collected yesterday pays 20000 and moves to 4. Level 6 pays 70000 and stays at
        // 6. A gap of two days drops back to level 1 and pays the first-day 5000.
        Assert.Equal(20000, CollectDaily(3, 1));
        Assert.Equal(4, PlayerPrefs.GetInt("curBonusLevel"));
        Assert.Equal(70000, CollectDaily(6, 1));
        Assert.Equal(6, PlayerPrefs.GetInt("curBonusLevel"));
        Assert.Equal(5000, CollectDaily(5, 2));
        Assert.Equal(1, PlayerPrefs.GetInt("curBonusLevel"));
        // Last collected a year ago, a day later in the year than today.
        Assert.Equal(5000, CollectDaily(3, -1));
    }

    [Fact]
    public void DueTimeBonusPaysWithCoinFlightMarksTheStepAndCountsDownTheNextWait()
    {
        Do("wait 3");
        // At start the first step offers 2,000 with less than a minute left to wait.
        Assert.Matches(@"^\$2,000 BONUS\nin  00:00:5\d$", Txt("TimeBonus/TimeShow"));
        TimeBonusAt(0);
        Lobby();
        Do("click BtnTimeCollect");
        // Step 0 pays 2,000 at once, giving 72000, and six coin images are spawned to fly.
        Assert.Equal(72000, Data.TotalCoins);
        Assert.Equal(6, Find<Transform>("AnimTool/CoinParent").GetComponentsInChildren<Image>().Length);
        Do("wait 2");
        Assert.False(Active("BtnTimeCollect"));
        Assert.Equal("point_over", Find<Image>("Points/Point1").sprite.name);
        Assert.Equal("point_normal", Find<Image>("Points/Point2").sprite.name);
        // The next step offers 3,000 after a wait just under five minutes, and a reload keeps both
        // the marked point and the countdown.
        Assert.Contains("$3,000 BONUS\nin  00:04:5", Txt("TimeBonus/TimeShow"));

        Lobby();
        Assert.Equal("point_over", Find<Image>("Points/Point1").sprite.name);
        Assert.Contains("$3,000 BONUS\nin  00:04:5", Txt("TimeBonus/TimeShow"));
    }

    [Fact]
    public void TimeBonusStepsPayInTurnWaitLongerAndTheFifthOpensTheWheel()
    {
        // Steps 1 to 3 pay 3,000, 5,000 and 10,000. Each following wait is five minutes longer:
        // 10, 15 and then 20 minutes before the wheel.
        int[] pays = { 3000, 5000, 10000 };
        string[] next = { "$5,000 BONUS\nin  00:09:5", "$10,000 BONUS\nin  00:14:5", "WHEEL BONUS\nin  00:19:5" };
        for (int step = 1; step <= 3; step++)
        {
            TimeBonusAt(step);
            Lobby();
            long coins = Data.TotalCoins;
            Do("click BtnTimeCollect");
            Assert.Equal(coins + pays[step - 1], Data.TotalCoins);
            Assert.Contains(next[step - 1], Txt("TimeBonus/TimeShow"));
        }
        // The fifth step pays no coins itself. It opens the BigBonus wheel and starts the cycle
        // again at the 2,000 step with its short wait.
        TimeBonusAt(4);
        Lobby();
        long before = Data.TotalCoins;
        Do("click BtnTimeCollect", "wait 1");
        Assert.Equal(before, Data.TotalCoins);
        Assert.True(Active("BigBonus"));
        Assert.Equal("point_normal", Find<Image>("Points/Point5").sprite.name);
        Assert.Contains("$2,000 BONUS\nin  00:00:5", Txt("TimeBonus/TimeShow"));
        Do("click BtnWheelClose");
        Assert.False(Active("BigBonus"));

        // A saved due time 20 minutes ahead at step 0 still shows a countdown of under a minute,
        // not the saved 20 minutes.
        TimeBonusAt(0, 20 * 60);
        Lobby();
        Assert.Contains("00:00:5", Txt("TimeBonus/TimeShow"));
        // At step 2, a due time 100 s ahead shows as one minute and some seconds.
        TimeBonusAt(2, 100);
        Lobby();
        Assert.Contains("$5,000 BONUS\nin  00:01:", Txt("TimeBonus/TimeShow"));

        // A wait begun before midnight, with 30 s of it left after midnight.
        typeof(UITimeCollect).GetField("nextSeconds", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(Find<UITimeCollect>("TimeBonus"), (int)DateTime.Now.TimeOfDay.TotalSeconds + 86400 + 30);
        // The field is set to a time of day past 86400, a due time 30 s after midnight, and the
        // display shows under a minute instead of a full extra day.
        Do("wait 1");
        Assert.Contains("$5,000 BONUS\nin  00:00:", Txt("TimeBonus/TimeShow"));
    }

    [Fact]
    public void WheelPaysBetTimesBonusPlusCollectOnceAndCloses()
    {
        TimeBonusAt(4);
        // The wheel opens only from step 4, and four seconds let its spin stop before the result
        // is read.
        Do("wait 3", "click BtnTimeCollect", "wait 1", "click BtnWheelSpin", "wait 4");
        int total = Num("BigBonus/TotalWin");
        // The total is the bet multiplier times the sum of the bonus and collect values; for
        // example, 3 x (1000 + 500) gives 4500.
        Assert.Equal(Num("BigBonus/BetValue") * (Num("BigBonus/BonusValue") + Num("BigBonus/CollectValue")), total);
        Assert.True(total > 0);
        // A double click on collect credits the total only once, on top of the starting 70000.
        Do("click BtnWheelCollect", "click BtnWheelCollect", "wait 1");
        Assert.Equal(70000 + total, Data.TotalCoins);
        Assert.False(Active("BigBonus"));
    }

    [Fact]
    public void WheelMultipliersGrowWithLevelAndTheBetLandsOnAGrownOne()
    {
        // At level 25 the bet slices are multiples of 3, X3 up to X24, so any bet the wheel lands
        // on divides by 3.
        Data.PlayerLevel = 25;
        Do("wait 3");
        BigBonusForm.instance.ShowBigBonus();
        Do("wait 1");
        Assert.Equal("X3", Txt("BetWheel/Round/Slice1"));
        Assert.Equal("X24", Txt("BetWheel/Round/Slice8"));
        Assert.Equal("1,000", Txt("CollectWheel/Round/Slice1"));
        Do("click BtnWheelSpin", "wait 4");
        Assert.Equal(0, Num("BigBonus/BetValue") % 3);
    }
}
