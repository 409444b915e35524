/*
 * Drives the shop, piggy bank, timed offers and rating form against a store that declines
 * purchases, with StoreTestHook.ApproveNextPurchase set before each buy meant to succeed. Most
 * purchase cases first check that an unapproved buy leaves coins unchanged, then that an approved
 * one pays a set amount. Offers reads which offer popups are active, LobbyUntilOffer re-enters the
 * lobby until one appears, and SetStates replaces the day's offer states so the picked offer does
 * not depend on the clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Shop, piggy bank, offers and rating, against the unpaid store; only a test approves a purchase.</summary>
public class StoreTests : GameTest
{
    /// <summary>The offer popups now showing.</summary>
    static List<string> Offers()
    {
        List<string> shown = new List<string>();
        // Each popup is found under Popup by its enum value's name.
        foreach (KindofPopups kind in Enum.GetValues(typeof(KindofPopups)))
        {
            if (Active("Popup/" + kind))
            {
                shown.Add(kind.ToString());
            }
        }
        return shown;
    }

    /// <summary>Enters the lobby again, as the game's return to the lobby does, until an offer shows (one time in eight).</summary>
    static string LobbyUntilOffer()
    {
        // 80 tries at one chance in eight; null comes back if no offer shows in all of them.
        for (int i = 0; i < 80; i++)
        {
            MissionsManager.Instance().LoadLevel(MissionLevel.LobbyScene);
            Do("wait 1");
            if (Offers().Count > 0)
            {
                return Offers()[0];
            }
        }
        return null;
    }

    /// <summary>Replaces today's offer states, which Time_Manager took from the real clock.</summary>
    static void SetStates(params TimeState[] states)
    {
        // Cleared first so states taken from the real day do not mix with the given ones.
        Time_Manager.Instance().TimeStates.Clear();
        Time_Manager.Instance().TimeStates.AddRange(states);
    }

    [Fact]
    public void ShopPackIsDeclinedUnpaidAndPaysItsCoinsWhenApproved()
    {
        Do("wait 3", "click BtnShop");
        Assert.True(Active("Top/ShopUI"));
        long coins = Data.TotalCoins;
        // Unapproved, the pack leaves coins unchanged and the declined message goes to the screen.
        Do("click mb_coin1");
        Assert.Equal(coins, Data.TotalCoins);
        Assert.Contains("'mb_coin1_1p9' Purchase is fail: PaymentDeclined", Player.Screen());

        // paid[i] is what mb_coin(i + 1) pays.
        long[] paid = { 100000, 225000, 1250000, 4000000, 15000000, 55000000 };
        for (int i = 0; i < paid.Length; i++)
        {
            // A Christmas popup is opened before each buy, so the empty Offers check shows the
            // bought pack closed it.
            Do("send Popup Riqiqi");
            Assert.True(Active("Popup/Christmas"));
            coins = Data.TotalCoins;
            StoreTestHook.ApproveNextPurchase = true;
            Do("click mb_coin" + (i + 1));
            Assert.Equal(coins + paid[i], Data.TotalCoins);
            Assert.True(Active("AnimTool/CoinParent/Coin"));
            Assert.Empty(Offers());
        }
        Do("click BtnShopClose");
        Assert.False(Active("Top/ShopUI"));
        Assert.False(Active("Top/UTMask"));
    }

    [Fact]
    public void PiggyBankShowsItsCoinsAndBreakingItMovesThemIntoTheCoins()
    {
        Do("wait 3");
        // Set directly; the panel then shows 500,000 and lights 20 of its 40 coin images.
        Data.PiggyBankCoins = 500000;
        Do("click BtnPiggy", "wait 4");
        Assert.Equal("500,000", Find<Text>("SaveCoinsNow").text);
        int row = 0;
        for (int i = 1; i <= 40; i++)
        {
            row += Active("PiggyCoin" + i) ? 1 : 0;
        }
        Assert.Equal(20, row);
        long coins = Data.TotalCoins;
        // Breaking is a purchase: declined unapproved, and on approval it moves all 500,000 over
        // and leaves the bank at 0.
        Do("click BtnBreak");
        Assert.Equal(coins, Data.TotalCoins);
        Assert.Equal(500000, Data.PiggyBankCoins);

        StoreTestHook.ApproveNextPurchase = true;
        Do("click BtnBreak");
        Assert.Equal(coins + 500000, Data.TotalCoins);
        Assert.Equal(0, Data.PiggyBankCoins);
        Assert.Equal("0", Find<Text>("SaveCoinsNow").text);
        Do("click BtnPiggyClose");
        Assert.False(Active("Top/PiggyUI"));
    }

    [Fact]
    public void OfferShowsWithCountdownClosesDeclinesAndOnceBoughtShowsNoMore()
    {
        Do("wait 3");
        // With only Special and HappyHour set, Special is expected first.
        SetStates(TimeState.IsSpecial, TimeState.IsHappyHour);
        Assert.Equal("Special", LobbyUntilOffer());
        // The countdown starts just under 24 hours.
        Assert.StartsWith("00:23:59:", Find<Text>("Popup/Special/Time").text);
        Assert.True(Active("Popup/PopupMask"));
        Do("click Popup/Special/btnCommonClose");
        Assert.Empty(Offers());
        Assert.False(Active("Popup/PopupMask"));

        Assert.Equal("Special", LobbyUntilOffer());
        long coins = Data.TotalCoins;
        // Unapproved, the popup stays open; approved, it pays 15,000,000 and closes.
        Do("click Popup/Special/btnCommonBuy");
        Assert.Equal(coins, Data.TotalCoins);
        Assert.True(Active("Popup/Special"));
        StoreTestHook.ApproveNextPurchase = true;
        Do("click Popup/Special/btnCommonBuy");
        Assert.Equal(coins + 15000000, Data.TotalCoins);
        Assert.Empty(Offers());

        // Once bought, Special is passed over and HappyHour shows.
        Assert.Equal("HappyHour", LobbyUntilOffer());
    }

    [Fact]
    public void TimeManagerSetsTodaysOfferStatesByWeekdayAndHour()
    {
        DateTime now = Time_Manager.Instance().TimeNow;
        DayOfWeek day = now.DayOfWeek;
        List<TimeState> states = Time_Manager.Instance().TimeStates;
        // DayOfWeek counts Sunday as 0, so "day >= Friday" below covers Friday and Saturday.
        bool wedToFri = day >= DayOfWeek.Wednesday && day <= DayOfWeek.Friday;
        // now.Day < 8 limits SuperDay to the month's first seven days.
        Assert.Equal(wedToFri && now.Day < 8, states.Contains(TimeState.IsSuperDay));
        Assert.Equal(day == DayOfWeek.Wednesday || day == DayOfWeek.Friday, states.Contains(TimeState.IsSpecial));
        Assert.Equal(day == DayOfWeek.Thursday, states.Contains(TimeState.IsLimiteDay));
        Assert.Equal(day >= DayOfWeek.Friday || day == DayOfWeek.Sunday, states.Contains(TimeState.IsHotWeekend));
        // Hour > 11 means from noon onward.
        Assert.Equal((day == DayOfWeek.Wednesday || day == DayOfWeek.Thursday) && now.Hour > 11, states.Contains(TimeState.IsHappyHour));
        Assert.Contains(TimeState.IsWelcome, states);
        Assert.DoesNotContain(TimeState.IsChristmas, states);

        Engine.Reset();
        // Restarting with IBWelcome at 1 drops the Welcome state.
        PlayerPrefs.SetInt("IBWelcome", 1);
        Scenes.RegisterAll();
        SceneManager.LoadScene(0);
        Engine.Step();
        Assert.DoesNotContain(TimeState.IsWelcome, Time_Manager.Instance().TimeStates);
    }

    [Fact]
    public void FirstOfferNotBoughtIsPickedAndOnlyMarkedOffersCountAsBought()
    {
        Do("wait 3");
        SetStates(TimeState.IsSuperDay, TimeState.IsSpecial, TimeState.IsLimiteDay, TimeState.IsWelcome, TimeState.IsHappyHour);
        Do("send Popup CloseAllPop");
        (ProductId, long, string)[] offers =
        {
            (ProductId.mb_super_99p9, 1100000000, "Super"), (ProductId.mb_special_9p9, 15000000, "Special"),
            (ProductId.mb_limited_1p9, 1250000, "Limited"), (ProductId.mb_welcome_4p9, 3125000, "Welcome"),
            (ProductId.mb_happyhour_2p9, 450000, "HappyHour"), (ProductId.mb_happyhour_2p9, 450000, "HappyHour"),
        };
        // Each ShowDealNow must show only the first offer not yet bought, in the order Super,
        // Special, Limited, Welcome, HappyHour; HappyHour comes twice because buying it is not
        // marked, and IBHappyHour stays 0.
        foreach ((ProductId product, long paid, string shown) in offers)
        {
            Do("send Popup ShowDealNow", "wait 0.2");
            Assert.Equal(new[] { shown }, Offers());
            long coins = Data.TotalCoins;
            StoreTestHook.ApproveNextPurchase = true;
            UnityIAPManager.Instance().BuyProducts(product);
            Assert.Equal(coins + paid, Data.TotalCoins);
        }
        Assert.Equal(0, PlayerPrefs.GetInt("IBHappyHour"));

        long before = Data.TotalCoins;
        StoreTestHook.ApproveNextPurchase = true;
        UnityIAPManager.Instance().BuyProducts(ProductId.mb_hotweekend_9p9);
        StoreTestHook.ApproveNextPurchase = true;
        UnityIAPManager.Instance().BuyProducts(ProductId.mb_christmas_9p9);
        // Hot weekend and Christmas pay 3,750,000 and 1,250,000, yet only IBChristmas is marked as
        // bought.
        Assert.Equal(before + 3750000 + 1250000, Data.TotalCoins);
        Assert.Equal(0, PlayerPrefs.GetInt("IBHotWeekend"));
        Assert.Equal(1, PlayerPrefs.GetInt("IBChristmas"));
    }

    [Fact]
    public void RatingSendsOnlyFourOrFiveStarsToTheStore()
    {
        Do("wait 3", "click BtnMenu", "click BtnRate");
        // With no stars chosen submit is off, and clicking it leaves the form open.
        Assert.Contains("BtnSubmit [BtnSubmit] (button off)", Player.Screen());
        Do("click BtnSubmit");
        Assert.True(Active("RateApp/LocalRateForm"));
        // Three stars submit and close the form without the store step.
        Do("click Star3", "click BtnSubmit");
        Assert.False(Active("RateApp"));

        Do("click BtnRate", "click BtnNoThanks");
        Assert.False(Active("RateApp"));

        // Four stars then decline close the form and leave IsRated at 0.
        Do("click BtnRate", "click Star4", "click BtnSubmit", "click BtnDecline");
        Assert.False(Active("RateApp"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsRated"));

        Do("click BtnRate", "click Star5", "click BtnSubmit");
        Assert.True(Active("RateApp/SubForm"));
        List<string> log = new List<string>();
        // Attached before the store button so its log lines are caught.
        Application.logMessageReceived += (text, trace, type) => log.Add(text);
        // The store button closes the form, sets IsRated to 1 and logs the link opened and the
        // started intent.
        Do("click BtnRateGooglePlay");
        Assert.False(Active("RateApp"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsRated"));
        Assert.Contains("OpenURL market://details?id=com.examplegames.slots", log);
        Assert.Contains(log, line => line.EndsWith("startActivity(android.content.Intent)"));
    }

    [Fact]
    public void LuckyCardRetryIsDeclinedUnpaidAndWhenApprovedBringsBackTheStake()
    {
        // Every line five Type_J: a win of 10 x the 1700 bet.
        EnterRigged(CardType.Type_J, CardType.Type_J, CardType.Type_J, CardType.Type_J, CardType.Type_J);
        // Ten seconds let the spin settle; the stake is its full win.
        Do("click SpinButton", "wait 10");
        Assert.True(Active("BtnLuckyCard") && MachineController.curMachine.WinCoinsNow >= 10000);
        long stake = MachineController.curMachine.WinCoinsNow;
        Do("click BtnLuckyCard", "wait 1");
        UILuckyCardPanel panel = UILuckyCardPanel.instance;
        // Colour from suit, as Red does in SpecialRewardTests.
        bool red = panel.curLuckyCard.cardType == UILuckyCardPanel.LuckyCardType.hong
            || panel.curLuckyCard.cardType == UILuckyCardPanel.LuckyCardType.fang;
        // The opposite colour loses: the retry panel shows the stake and the win reads 0.
        Do(red ? "click BtnBlack" : "click BtnRed", "wait 2");
        Assert.Equal(stake.ToString("N0"), Find<Text>("TxtCurLuckyCoin").text);
        Assert.Equal("0", Find<Text>("TxtCurWin").text);
        long coins = Data.TotalCoins;
        // Unapproved, the retry leaves the panel up and the balance unchanged.
        Do("click BtnExtraLucky", "wait 1");
        Assert.True(Active("ExtraLuckyPanel"));
        Assert.Equal(coins, Data.TotalCoins);
        Assert.Equal("0", Find<Text>("TxtCurWin").text);

        StoreTestHook.ApproveNextPurchase = true;
        Do("click BtnExtraLucky", "wait 2");
        Assert.False(Active("ExtraLuckyPanel"));
        Assert.Equal(stake.ToString("N0"), Find<Text>("TxtCurWin").text);
        // The card is read again after the approved retry, before guessing its colour.
        red = panel.curLuckyCard.cardType == UILuckyCardPanel.LuckyCardType.hong
            || panel.curLuckyCard.cardType == UILuckyCardPanel.LuckyCardType.fang;
        Do(red ? "click BtnRed" : "click BtnBlack", "wait 2", "click BtnLuckyCollect", "wait 1");
        // coins already lacked the stake, so collecting the doubled stake ends at coins + 2 ×
        // stake, e.g. + 34,000 for a 17,000 stake.
        Assert.Equal(coins + 2 * stake, Data.TotalCoins);
        Assert.False(Active("UILuckyCardPanel"));
    }
}
