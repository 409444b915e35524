/*
 * Drives Level1 through scripted clicks and waits to check the rewards that can follow a spin: the
 * quick bonus chests, the jackpot banner, treasure-map scrolls with their box game, and the lucky
 * card double-or-nothing. Level1 rigs the reels so no line wins and hooks each spin's start to
 * read the static scroll flag, which ScrollSpin raises for a single click. Until polls frames
 * until a wanted screen or the idle spin state appears. Win and Guess wrap the lucky card flow,
 * and the assertions compare Data coin totals with panel texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Suit = UILuckyCardPanel.LuckyCardType;

/// <summary>Issue 5: bonus chests, jackpot, treasure map and box game, lucky card after a spin.</summary>
public class SpecialRewardTests : GameTest
{
    /// <summary>
    /// Read anew on every access rather than cached, so it always gives the machine of the scene
    /// now loaded.
    /// </summary>
    static MachineController MC
    {
        get { return MachineController.curMachine; }
    }

    static UILuckyCardPanel Lucky
    {
        get { return UILuckyCardPanel.instance; }
    }

    /// <summary>
    /// Rewards that hold the spin keep it out of Idle (the bonus test sees OnProcessing while the
    /// chests show), so this marks the end of a spin's chain.
    /// </summary>
    static bool Idle()
    {
        return MC.StateOfSpin == SpinStates.Idle;
    }

    /// <summary>Runs frames until done holds (at most a minute of game time).</summary>
    static void Until(Func<bool> done)
    {
        // 600 steps of 0.1 s give the one-minute limit; done is checked before each step, so a
        // condition already true costs no frames.
        for (int i = 0; i < 600 && !done(); i++)
        {
            Do("wait 0.1");
        }
        // Checking once more after the loop turns a timeout into a failed assertion instead of a
        // test that goes on from the wrong screen.
        Assert.True(done());
    }

    /// <summary>Enters Level1 with each reel's strip one symbol (no line wins) and no scroll unless
    /// asked, so spins are known.</summary>
    static void Level1()
    {
        // Each reel gets its own single symbol, five different ones, so no line can match and a
        // spin wins nothing unless a reward adds to it.
        EnterRigged(CardType.Type_A, CardType.Type_K, CardType.Type_Q, CardType.Type_J, CardType.Type_10);
        CardsTypeSetting setting = MC.GetComponent<CardsTypeSetting>();
        // Reset here so a flag left over from an earlier test cannot make the first spin land a
        // scroll.
        scroll = false;
        // The handler reads scroll at each spin's start, not now, so the scroll chance is 100 only
        // for spins that begin while the flag is up and 0 for all others.
        MC.Dele_OnSpinInit += () => setting.perCent_Scroll = scroll ? 100 : 0;
    }

    /// <summary>
    /// Static, so it is shared by the spin-start handler above and ScrollSpin, and it outlives a
    /// single test.
    /// </summary>
    static bool scroll;

    /// <summary>A spin whose draw lands a Scroll.</summary>
    static void ScrollSpin()
    {
        // The flag is lowered right after the click, so only a spin that starts within that click
        // gets the sure scroll.
        scroll = true;
        Do("click SpinButton");
        scroll = false;
        // && binds tighter than ||: waits for the first-piece tip, a clickable Box1 when the tenth
        // piece opens the box game, or a plain return to Idle for the pieces in between.
        Until(() => Active("FirstMapTip") || Active("Boxes/Box1") && Find<Button>("Boxes/Box1").interactable || Idle());
    }

    /// <summary>
    /// Lands the first scroll, collects it from the tip and waits out the map until idle, leaving
    /// mapCount at 1.
    /// </summary>
    static void FirstPiece()
    {
        ScrollSpin();
        Do("click BtnStartCollect");
        Until(Idle);
    }

    static long Win(string key)
    {
        // The wait ends only once the spin is idle and the lucky card button is offered, so the
        // returned WinCoinsNow is the settled win of that spin.
        Do("key " + key, "click SpinButton");
        Until(() => Idle() && Active("BtnLuckyCard"));
        return MC.WinCoinsNow;
    }

    static string Red(Suit s)
    {
        // hong and fang answer on BtnRed, every other suit on BtnBlack; WrongColour and the colour
        // guesses below rely on this mapping.
        return s == Suit.hong || s == Suit.fang ? "BtnRed" : "BtnBlack";
    }

    static string WrongColour()
    {
        // Gives the colour button that never matches the current card, so a guess through it
        // always loses.
        return Red(Lucky.curLuckyCard.cardType) == "BtnRed" ? "BtnBlack" : "BtnRed";
    }

    static string Guess(string button)
    {
        // Two seconds let the card turn; when TxtCurWin is no longer active the panel has closed
        // after a loss, reported as "closed" so assertions can compare strings.
        Do("click " + button, "wait 2");
        return Active("TxtCurWin") ? Txt("TxtCurWin") : "closed";
    }

    [Fact]
    public void BonusChestPaysWhatItShowsDealtAnewEachOpeningThenTheChainEnds()
    {
        Level1();
        Do("key B", "click SpinButton");
        Until(() => Active("QuickBonus"));
        GameObject panel = GameObject.Find("QuickBonus");
        // Taken while the chests show, so the changes below come from the one opened chest only.
        long coins = Data.TotalCoins, win = MC.WinCoinsNow;
        int bet = MC.BetCoinsNow;
        Assert.Equal(SpinStates.OnProcessing, MC.StateOfSpin);
        Do("click Chest02", "wait 0.1");
        // The pay is read from the coin change: with a bet of 1700 and a chest of 3 × bet, paid is
        // 5100, which must match Reward02 and be added to WinCoinsNow.
        int paid = (int)(Data.TotalCoins - coins);
        Assert.Equal(paid.ToValue(), Txt("QuickBonus/Reward02"));
        Assert.Equal(win + paid, MC.WinCoinsNow);
        List<string> shown = new List<string>();
        // One opening hides every chest lid and reveals all six rewards.
        for (int i = 0; i < 6; i++)
        {
            shown.Add(Txt("QuickBonus/Reward0" + i));
            Assert.False(Active("QuickBonus/Chest0" + i));
        }
        // Each multiple 1 to 6 of the bet must appear among six rewards, so every multiple sits in
        // exactly one chest.
        for (int m = 1; m <= 6; m++)
        {
            Assert.Contains((m * bet).ToValue(), shown);
        }
        // The panel closes between 2.8 s and 3.3 s after the opening, and only then does the spin
        // turn idle.
        Do("wait 2.8");
        Assert.True(Active("QuickBonus") && !Idle());
        Do("wait 0.5");
        Assert.False(Active("QuickBonus"));
        Assert.True(Idle());

        // Reading the same slot over ten re-activations: more than one distinct value shows the
        // rewards are dealt again on each activation.
        HashSet<string> third = new HashSet<string>();
        for (int i = 0; i < 10; i++)
        {
            panel.SetActive(true);
            third.Add(panel.GetComponent<QuickBonuScript>().Reward02.text);
            panel.SetActive(false);
        }
        Assert.True(third.Count > 1);
    }

    [Fact]
    public void JackpotPaysSuperForFiveSlidesInAndOut()
    {
        Level1();
        Do("key J", "click SpinButton");
        Until(() => Active("SpecialRewards/Jackpot"));
        long coins = Data.TotalCoins, win = MC.WinCoinsNow;
        int bet = MC.BetCoinsNow;
        Assert.False(Active("QuickBonus"));
        // localPosition.x of 0 marks the banner fully slid in; by then the super pay of 40 × bet
        // is shown, credited and in the spin's win, e.g. 40 × 1700 = 68,000.
        Until(() => Find<Transform>("SpecialRewards/Jackpot").localPosition.x == 0);
        Assert.Equal((40L * bet).ToString("N0"), Txt("TxtSuper"));
        Assert.Equal(coins + 40 * bet, Data.TotalCoins);
        Assert.Equal(win + 40 * bet, MC.WinCoinsNow);
        // The spin is already idle while the banner still shows.
        Assert.True(Idle());
        // After 2.2 s the banner has slid out, and the unchanged coins show it paid only once.
        Do("wait 2.2");
        Assert.False(Active("SpecialRewards/Jackpot"));
        Assert.Equal(coins + 40 * bet, Data.TotalCoins);
    }

    [Fact]
    public void ScrollsOpenTheMapTipThenAddAPieceEachSpin()
    {
        Level1();
        ScrollSpin();
        // The first scroll holds the spin on the tip, which still reads 0/10 because the piece is
        // not yet collected.
        Assert.True(Active("FirstMapTip") && !Idle());
        Assert.Equal("0/10", Txt("MapTip/TxtMapTip"));
        // Collecting adds piece one: the rate reads 1/10 and only the Map1 piece shows.
        Do("click BtnStartCollect", "wait 1.5");
        Assert.Equal("1/10", Txt("TxtMapRate"));
        Assert.True(Active("MapPanel/Map1") && !Active("MapPanel/Map2"));
        Until(Idle);
        Do("wait 0.5");
        Assert.False(Active("MapPanel") || Active("FirstMapTip"));

        // Later scrolls add their piece without the tip: the spin is already idle and the count
        // reads 2/10.
        ScrollSpin();
        Assert.True(Idle());
        Assert.Equal("2/10", Txt("MapTip/TxtMapTip"));
        Do("wait 0.5");
        Assert.False(Active("MapPanel") || Active("FirstMapTip"));
    }

    [Fact]
    public void TenthPieceOpensTheBoxGameWhoseWinIsCreditedAfterCollect()
    {
        Level1();
        FirstPiece();
        // FirstPiece left 1, so with 9 held the next scroll is the tenth piece.
        ExtraBonus.instance.mapCount = 9; // as nine scroll spins leave it
        ScrollSpin();
        int bet = MC.BetCoinsNow;
        // The tenth piece resets the count to 0/10 and opens the box game, which shows the spin's
        // bet.
        Assert.Equal("0/10", Txt("MapTip/TxtMapTip"));
        Assert.Equal(bet.ToValue(), Txt("GamePanel/TxtTotalBet"));
        // After one box opens, its multiple shows in GamePanel and in the box; the others are
        // greyed to 0.5, show their values and can no longer be clicked.
        Do("click Boxes/Box3", "wait 2");
        int multiple = int.Parse(Txt("GamePanel/TxtMultiplay"));
        Assert.Equal(multiple.ToString(), Txt("Boxes/Box3/Value"));
        Assert.Equal("box_open", Find<Image>("Boxes/Box3").sprite.name);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Find<Image>("Boxes/Box4").color);
        Assert.NotEqual("", Txt("Boxes/Box4/Value"));
        Assert.False(Find<Button>("Boxes/Box4").interactable);
        // The result is multiple × bet, e.g. 5 × 1700 = 8,500.
        Assert.Equal((multiple * bet).ToString("N0"), Txt("ResultPanel/TxtWinCredits"));
        long coins = Data.TotalCoins;
        // Collect closes the result and returns the spin to idle at once, but the coins land only
        // between 1.9 s and 2.1 s later.
        Do("click BtnMapCollect");
        Assert.True(Idle());
        Assert.False(Active("ResultPanel"));
        Do("wait 1.9");
        Assert.Equal(coins, Data.TotalCoins);
        Do("wait 0.2");
        Assert.Equal(coins + multiple * bet, Data.TotalCoins);
    }

    [Fact]
    public void LeavingWithPiecesAsksFirstWithoutPiecesLeavesAtOnce()
    {
        Level1();
        // With no pieces held the lobby button leaves at once.
        Do("click BtnMenu", "click BtnLobby", "wait 1");
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Level1();
        FirstPiece();
        Do("click BtnMenu", "click BtnLobby", "wait 1");
        Assert.Equal("You will lose 1/10 treasure\nmap fragments you have\ncollected.", Txt("TxtExitTip"));
        // Cancel closes both the exit tip and the game menu and keeps the player in Level1.
        Do("click BtnCancelExit", "wait 1");
        Assert.False(Active("ExitLevelTip") || Active("Top/GameUI"));
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        // BtnExitLevel confirms the exit; entering Level1 again starts from zero pieces, so held
        // pieces are dropped on leaving.
        Do("click BtnMenu", "click BtnLobby", "click BtnExitLevel", "wait 1");
        Assert.Equal("LobbyScene", SceneManager.GetActiveScene().name);
        Do("click Level1", "wait 3");
        Assert.Equal(0, ExtraBonus.instance.mapCount);
    }

    [Fact]
    public void LuckyCardDoublesARightColourAndCollectCredits()
    {
        Level1();
        long win = Win("K");
        long coins = Data.TotalCoins;
        Assert.True(win > 0);
        // Opening the card takes the win back out as the stake: a 5,000 win on 75,000 coins leaves
        // 70,000.
        Do("click BtnLuckyCard", "wait 0.6");
        Assert.Equal(coins - win, Data.TotalCoins);
        Assert.Equal(win.ToString("N0"), Txt("TxtCurWin"));
        Assert.Equal((2 * win).ToString("N0"), Guess(Red(Lucky.curLuckyCard.cardType)));
        // Collecting pays 2 × stake onto the reduced balance, ending at coins + win (70,000 +
        // 10,000 = 80,000 in the example), and closes panel, button and mask.
        Do("click BtnLuckyCollect", "wait 0.5");
        Assert.Equal(coins + win, Data.TotalCoins);
        Assert.False(Active("UILuckyCardPanel") || Active("BtnLuckyCard"));
        Assert.False(Active("Mask"));
    }

    [Fact]
    public void LuckyCardLossOnABigWinOffersOnePaidRetry()
    {
        Level1();
        long win = Win("G");
        // The balance with the stake out, which is what a lost guess leaves.
        long coins = Data.TotalCoins - win;
        Assert.True(win >= 10000);
        Do("click BtnLuckyCard", "wait 0.6");
        // A hei card gets BtnFang, any other gets BtnHei, so the suit guessed never matches.
        Guess(Lucky.curLuckyCard.cardType == Suit.hei ? "BtnFang" : "BtnHei");
        Assert.Equal(win.ToString("N0"), Txt("ExtraLuckyPanel/TxtCurLuckyCoin"));
        // Unapproved, the retry click is declined: the panel stays, the win reads 0 and the
        // balance does not change.
        Do("click BtnExtraLucky", "wait 1");
        Assert.True(Active("ExtraLuckyPanel"));
        Assert.Equal("0", Txt("TxtCurWin"));
        Assert.Equal(coins, Data.TotalCoins);
        // An approved retry closes the panel and restores the stake; losing again then closes the
        // card, still without the stake.
        StoreTestHook.ApproveNextPurchase = true;
        Do("click BtnExtraLucky", "wait 1.5");
        Assert.False(Active("ExtraLuckyPanel"));
        Assert.Equal(win.ToString("N0"), Txt("TxtCurWin"));
        Assert.Equal("closed", Guess(WrongColour()));
        Assert.Equal(coins, Data.TotalCoins);

        // Second round: cancelling the retry offer closes the panel and the stake stays lost.
        win = Win("G");
        coins = Data.TotalCoins - win;
        Do("click BtnLuckyCard", "wait 0.6");
        Guess(WrongColour());
        Do("click BtnExtraCancel", "wait 0.5");
        Assert.False(Active("UILuckyCardPanel"));
        Assert.Equal(coins, Data.TotalCoins);
    }

    [Fact]
    public void LuckyCardPaysFourOnTheSuitTwoOnTheColourNothingWhenWrong()
    {
        Level1();
        long win = Win("K");
        Do("click BtnLuckyCard", "wait 0.6");
        // The order must follow the suit enum's values, since the button is picked by
        // (int)cardType.
        string[] suits = { "BtnHei", "BtnHong", "BtnYing", "BtnFang" };
        // Right suit pays ×4, then two right colours ×2 each: a 1,000 win reads 4,000, 8,000, then
        // 16,000.
        Assert.Equal((4 * win).ToString("N0"), Guess(suits[(int)Lucky.curLuckyCard.cardType]));
        Assert.Equal((8 * win).ToString("N0"), Guess(Red(Lucky.curLuckyCard.cardType)));
        Assert.Equal((16 * win).ToString("N0"), Guess(Red(Lucky.curLuckyCard.cardType)));
        long coins = Data.TotalCoins;
        // The next suit round the four is never the card's, so this loses; coins stay put because
        // the stake left them when the card opened.
        Assert.Equal("closed", Guess(suits[((int)Lucky.curLuckyCard.cardType + 1) % 4]));
        Assert.Equal(coins, Data.TotalCoins);
    }

    [Fact]
    public void ChainRunsBonusThenJackpotThenEndsAndSkipsWhatTheSpinLacks()
    {
        Level1();
        // A plain rigged spin wins nothing and shows no reward.
        Do("click SpinButton");
        Until(Idle);
        Assert.Equal(0, MC.WinCoinsNow);
        Assert.False(Active("QuickBonus") || Active("SpecialRewards/Jackpot") || Active("FirstMapTip"));
        Do("key B", "click SpinButton", "wait 0.5");
        MC.WinResultList.Add(new SpinWinLine(CardType.Jackpot, 3)); // as JudgeReward adds three Jackpots
        Until(() => Active("QuickBonus"));
        // The jackpot waits for the bonus: 2.5 s after the chest it has not shown, then it appears
        // with the bonus already gone.
        Do("click Chest00", "wait 2.5");
        Assert.False(Active("SpecialRewards/Jackpot"));
        Until(() => Active("SpecialRewards/Jackpot"));
        Assert.False(Active("QuickBonus"));
        long coins = Data.TotalCoins;
        Until(Idle);
        // Three jackpots pay the 10 × bet tier, as the table in
        // GetJackpotPaysMinorMajorSuperByCount gives: 17,000 here.
        Assert.Equal(coins + 10 * 1700, Data.TotalCoins); // at the bet of the spin, which levelled up
        // The chain ends with no map tip or mask, because the spin had no scroll.
        Assert.False(Active("FirstMapTip") || Active("SpecialMask"));
    }

    [Fact]
    public void ScrollChanceFallsWithPiecesHeldAndIsZeroInFreeSpinsOrWithTheMapOpen()
    {
        Level1();
        ExtraBonus extra = ExtraBonus.instance;
        // Pieces held mapped to the expected scroll chance, falling as more are held.
        Dictionary<int, int> chance = new Dictionary<int, int> { { 0, 18 }, { 2, 13 }, { 6, 10 }, { 9, 8 } };
        foreach (KeyValuePair<int, int> held in chance)
        {
            extra.mapCount = held.Key;
            Assert.Equal(held.Value, extra.GetScrollChance());
        }
        // FreeSpinTime is put back before the map panel case so each zero has only one cause.
        MC.FreeSpinTime = 1;
        Assert.Equal(0, extra.GetScrollChance());
        MC.FreeSpinTime = 0;
        extra.mapPanel.SetActive(true);
        Assert.Equal(0, extra.GetScrollChance());
    }

    [Fact]
    public void GetJackpotPaysMinorMajorSuperByCount()
    {
        Level1();
        JackpotController pools = JackpotController.curJackpotCtrl;
        int bet = MC.BetCoinsNow;
        // Indexed by count − 2: two jackpots pay 0, three 10 × bet, four 20 × bet, five 40 × bet;
        // an empty list pays 0.
        long[] pays = { 0, 10L * bet, 20L * bet, 40L * bet };
        for (int count = 2; count <= 5; count++)
        {
            MC.WinResultList.Clear();
            MC.WinResultList.Add(new SpinWinLine(CardType.Jackpot, count));
            Assert.Equal(pays[count - 2], pools.GetJackpot());
        }
        MC.WinResultList.Clear();
        Assert.Equal(0, pools.GetJackpot());
    }
}
