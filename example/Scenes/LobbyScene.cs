/*
 * Builds the lobby scene as a set of root objects. The coin-flight helper is created first, then
 * the background and the top bar, then the level entries, the daily bonus, the time bonus with its
 * prize wheel and the rating forms, followed by the ad buttons, the offer popups, the sound
 * manager and the unlock tip. Buttons are wired either to methods of the component built beside
 * them or to lambdas that look up a singleton only at click time.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 2: the lobby: top bar, level entries, daily bonus, time bonus with its prize wheel,
/// rating forms, offers and the ad buttons.
/// </summary>
public static class LobbyScene
{
    public static void Build()
    {
        // The coin helper must exist before BuildTop, which takes its coin parent.
        AnimTool animTool = Common.BuildAnimTool();
        GameObject background = Kit.Img("Background", null, "lobby_bg").gameObject;
        LightScript light = Kit.Img("Light", background, "lobby_light").gameObject.AddComponent<LightScript>();
        light.PlayAwake = true;
        light.MinLitgt = 0.3f;
        GameObject stars = Kit.Img("Sparkle", background, "sparkle").gameObject;
        stars.AddComponent<Animation>();
        stars.AddComponent<Xiaoxingxing>();

        // No pay-table action is passed, so the lobby's BtnPayTable has no listener.
        Common.BuildTop(animTool);
        BuildLevels();
        BuildDailyBonus();
        BuildTimeBonus();
        BuildRateApp();
        Button insert = Kit.Btn("BtnInsert", null);
        // The listener is added after the button exists, because its target is the InsertPlay
        // component added to that same button.
        insert.onClick.AddListener(insert.gameObject.AddComponent<InsertPlay>().Inserts);
        // ADManagerRend.instance is read only when the button is clicked, so it does not need to
        // exist while the scene is built.
        Kit.Btn("BtnRewardVideo", null, () => ADManagerRend.instance.ManagerShowRewardVideo());

        Common.BuildPopup();
        Kit.Node("PopupsStar").AddComponent<PopupsStar>();
        SoundManager sound = Kit.Node("SoundManager").AddComponent<SoundManager>();
        sound.bgSource = sound.gameObject.AddComponent<AudioSource>();
        sound.bgSource.loop = true;
        // The background music source loops at 0.7 volume, and a second source on the same object
        // is kept for clips.
        sound.bgSource.volume = 0.7f;
        sound.clipSource = sound.gameObject.AddComponent<AudioSource>();
        Common.BuildUnLockTip();
    }

    /// <summary>
    /// "Levels": one MissionScript entry per machine level, named after it (Level1 ... Level9), its
    /// child 0 the "Lock"; Level1 is open from level 1, LevelN from level N.
    /// </summary>
    static void BuildLevels()
    {
        GameObject levels = Kit.Obj("Levels");
        levels.AddComponent<IpaidProportion>();
        MissionLevel[] order = { MissionLevel.Level1, MissionLevel.Level4, MissionLevel.Level5,
            MissionLevel.Level7, MissionLevel.Level8, MissionLevel.Level9 };
        // This array runs parallel to order: entry i unlocks at unlock[i], e.g. i = 2 pairs Level5
        // with level 5; six entries are built.
        int[] unlock = { 1, 4, 5, 7, 8, 9 };
        for (int i = 0; i < order.Length; i++)
        {
            GameObject entry = Kit.Btn(order[i].ToString(), levels).gameObject;
            // The Lock image is the entry's first child, because it is created before any other
            // child.
            Kit.Img("Lock", entry, "lock");
            MissionScript mission = entry.AddComponent<MissionScript>();
            mission.level = order[i];
            mission.unLockLevel = unlock[i];
            mission.sprIcon = Kit.Spr("icon_" + order[i]);
        }
    }

    /// <summary>"BtnDailyBonus" opens "DailyBonus" (Days, Hooks, Today, DailyBonusValue, BtnDailyCollect, BtnDailyClose).</summary>
    static void BuildDailyBonus()
    {
        Button opener = Kit.Btn("BtnDailyBonus", null);
        SoundEffect effect = opener.gameObject.AddComponent<SoundEffect>();
        effect.playType = SoundEffect.PlayType.onClick;
        // The `as` cast leaves the clip null if no AudioClip loads from that path.
        effect.clip = Resources.Load("Sound/Clip/btnClick", typeof(AudioClip)) as AudioClip;

        GameObject go = Kit.Img("DailyBonus", null, "daily_bonus").gameObject;
        UIDailyBonusPanel panel = go.AddComponent<UIDailyBonusPanel>();
        // The opener is built before the panel, so its listener is added once the panel exists.
        opener.onClick.AddListener(() => panel.ShowDailyBonusPanel(true));
        panel.txtParent = Kit.Obj("Days", go).transform;
        panel.hookParent = Kit.Obj("Hooks", go).transform;
        // Day i and Hook i share an index under their two parents, so the seven days line up by
        // child order.
        for (int i = 1; i <= 7; i++)
        {
            Kit.Txt("Day" + i, panel.txtParent.gameObject);
            Kit.Img("Hook" + i, panel.hookParent.gameObject, "hook");
        }
        panel.Today = Kit.Img("Today", go, "today", false).gameObject;
        AnimEffect stamp = panel.Today.AddComponent<AnimEffect>();
        stamp.type = AnimEffect.animType.scale;
        // The Today stamp starts at twice its size and scales in.
        stamp.startScaleRate = 2;
        panel.txtDailyBonus = Kit.Txt("DailyBonusValue", go, "0");
        panel.btnCollect = Kit.Btn("BtnDailyCollect", go, panel.OnBtnCollect);
        Kit.Btn("BtnDailyClose", go, () => panel.ShowDailyBonusPanel(false));
    }

    /// <summary>
    /// "TimeBonus" (UITimeCollect: Points, TimeShow, BtnTimeCollect, TimeCollectGame) and the prize
    /// wheel "BigBonus" (BigBonusForm: CollectWheel, BonusWheel, BetWheel, BtnWheelSpin,
    /// BtnWheelCollect, BtnWheelClose).
    /// </summary>
    static void BuildTimeBonus()
    {
        GameObject go = Kit.Img("TimeBonus", null, "time_bonus").gameObject;
        UITimeCollect collect = go.AddComponent<UITimeCollect>();
        collect.collectPointTrans = Kit.Obj("Points", go).transform;
        // Five points, all starting on the normal sprite; the over sprite is kept for later swaps.
        for (int i = 1; i <= 5; i++)
        {
            Kit.Img("Point" + i, collect.collectPointTrans.gameObject, "point_normal");
        }
        collect.sprCollectNormal = Kit.Spr("point_normal");
        collect.sprCollectOver = Kit.Spr("point_over");
        collect.txtTimeShow = Kit.Txt("TimeShow", go);
        collect.btnCollect = Kit.Btn("BtnTimeCollect", go, collect.OnBtnCollect);
        collect.tcGame = Kit.Obj("TimeCollectGame", go).AddComponent<TimeCollectGame>();

        GameObject wheel = Kit.Img("BigBonus", null, "wheel_bg").gameObject;
        BigBonusForm form = wheel.AddComponent<BigBonusForm>();
        // This links the time bonus to the wheel form it opens.
        collect.UiButten = form;
        form.canSpinSpi = Kit.Spr("spin_on");
        form.canNotSpinSpi = Kit.Spr("spin_off");
        // The same spin button is handed to every wheel by Wheel, so it must be set before the
        // three Wheel calls.
        form.spinButton = Kit.Btn("BtnWheelSpin", wheel);
        form.spinButtonPart = Kit.Img("SpinPart", wheel, "spin_light").gameObject;
        // Each wheel has eight slices whose values rise with the index.
        Wheel("CollectWheel", form, AllBigBonus.BonusType.collect, new[] { 1000, 2000, 3000, 5000, 8000, 10000, 15000, 20000 });
        Wheel("BonusWheel", form, AllBigBonus.BonusType.bonus, new[] { 500, 800, 1000, 1500, 2000, 3000, 5000, 10000 });
        Wheel("BetWheel", form, AllBigBonus.BonusType.bet, new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
        form.bigBonusCollectText = Kit.Txt("CollectValue", wheel, "0");
        form.bigBonusBonusText = Kit.Txt("BonusValue", wheel, "0");
        form.bigBonusBetText = Kit.Txt("BetValue", wheel, "1");
        form.totalWinText = Kit.Txt("TotalWin", wheel, "0");
        // The collect button gets no listener here.
        form.collectButton = Kit.Btn("BtnWheelCollect", wheel);
        // The wheel's close button goes through the time bonus, not the wheel form.
        Kit.Btn("BtnWheelClose", wheel, collect.Closelottery);
    }

    static void Wheel(string name, BigBonusForm form, AllBigBonus.BonusType type, int[] values)
    {
        GameObject go = Kit.Obj(name, form.gameObject);
        AllBigBonus wheel = go.AddComponent<AllBigBonus>();
        wheel.myBonusType = type;
        wheel.spinButton = form.spinButton;
        wheel.unClickSpi = Kit.Spr("spin_off");
        wheel.radius = 200;
        // The round's sprite is named from the type, e.g. "wheel_bonus".
        wheel.bonusRound = Kit.Img("Round", go, "wheel_" + type).gameObject;
        for (int i = 0; i < values.Length; i++)
        {
            ABigBonus slice = Kit.Txt("Slice" + (i + 1), wheel.bonusRound).gameObject.AddComponent<ABigBonus>();
            // Slice ids start at 0 while names start at 1: Slice3 of BonusWheel has bonusID 2 and
            // value 1000.
            slice.bonusID = i;
            slice.bonusValue = values[i];
        }
        wheel.bonusPart = Kit.Img("Part", go, "wheel_light").gameObject;
    }

    /// <summary>
    /// "RateApp": LocalRateForm (Stars Star1..Star5, BtnSubmit, BtnNoThanks) and SubForm
    /// (BtnDecline, BtnRateGooglePlay); the script wires the buttons and hides itself.
    /// </summary>
    static void BuildRateApp()
    {
        GameObject go = Kit.Obj("RateApp");
        RateApp rate = go.AddComponent<RateApp>();
        rate.localRateForm = Kit.Img("LocalRateForm", go, "rate_form").gameObject;
        rate.rateStars = Kit.Obj("Stars", rate.localRateForm);
        for (int i = 1; i <= 5; i++)
        {
            Kit.Btn("Star" + i, rate.rateStars);
        }
        rate.submitButton = Kit.Btn("BtnSubmit", rate.localRateForm);
        rate.noThanks = Kit.Btn("BtnNoThanks", rate.localRateForm);
        // The store form starts hidden while the local form stays active.
        rate.subForm = Kit.Img("SubForm", go, "rate_store_form", false).gameObject;
        rate.declineButton = Kit.Btn("BtnDecline", rate.subForm);
        rate.rateInGooglePlayButton = Kit.Btn("BtnRateGooglePlay", rate.subForm);
    }
}
