using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of a machine scene around the machine itself: bottom bar, spin button, jackpot pools,
/// special rewards, treasure map, lucky card, lights, lines, win animation, pay table and tips.
/// Templates the scripts clone (effects, line cells, bursts) sit under the inactive "Prefabs", as
/// prefabs would sit outside the scene.
/// </summary>
public static class MachineParts
{
    public static GameObject Prefabs;

    public static void Place(GameObject go, float x, float y, float width, float height)
    {
        RectTransform rect = go.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
    }

    public static ParticleSystem Ps(string name, GameObject parent)
    {
        return Kit.Obj(name, parent).AddComponent<ParticleSystem>();
    }

    /// <summary>Sets a public field by name, as the inspector would for numbered fields.</summary>
    public static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    /// <summary>"JackpotPools" (JackpotController): TxtMinor, TxtMajor, TxtSuper.</summary>
    public static void BuildJackpotPools()
    {
        GameObject go = Kit.Img("JackpotPools", null, "jackpot_pools").gameObject;
        JackpotController pools = go.AddComponent<JackpotController>();
        pools.Minor = Kit.Txt("TxtMinor", go, "0");
        pools.Major = Kit.Txt("TxtMajor", go, "0");
        pools.Super = Kit.Txt("TxtSuper", go, "0");
    }

    /// <summary>
    /// "ExtraBonus" (ExtraBonus): MapTip (TxtMapTip), MapMask, MapPanel (Map1..Map10, TxtMapRate,
    /// MapAnim with MapEffect, GamePanel with TxtTotalBet, TxtMultiplay, TxtBoxWin and Boxes
    /// Box1..Box10, ResultPanel with TxtWinCredits, TxtBetCredits, BtnMapCollect), FirstMapTip
    /// (BtnStartCollect, popping in with AnimEffect) and ExitLevelTip (TxtExitTip, BtnExitLevel,
    /// BtnCancelExit).
    /// </summary>
    public static ExtraBonus BuildExtraBonus()
    {
        GameObject go = Kit.Obj("ExtraBonus");
        ExtraBonus extra = go.AddComponent<ExtraBonus>();
        extra.txtMapTip = Kit.Txt("TxtMapTip", Kit.Img("MapTip", go, "map_tip").gameObject, "0/10");
        extra.bgMask = Kit.Img("MapMask", go, "mask", false).gameObject;

        GameObject map = Kit.Img("MapPanel", go, "map").gameObject;
        extra.mapPanel = map;
        extra.listMaps = new List<Transform>();
        for (int i = 0; i < 10; i++)
        {
            Image piece = Kit.Img("Map" + (i + 1), map, "map_piece" + (i + 1), false);
            Place(piece.gameObject, (i % 5 - 2) * 120, i < 5 ? 100 : -20, 120, 120);
            extra.listMaps.Add(piece.transform);
        }
        extra.txtMapRate = Kit.Txt("TxtMapRate", map, "0/10");
        extra.imgMapAnim = Kit.Img("MapAnim", map, "map_piece");
        Ps("MapEffect", extra.imgMapAnim.gameObject);

        extra.gamePanel = Kit.Img("GamePanel", map, "box_game").gameObject;
        extra.txtTotalBet = Kit.Txt("TxtTotalBet", extra.gamePanel, "0");
        extra.txtMultiplay = Kit.Txt("TxtMultiplay", extra.gamePanel, "0");
        extra.txtWin = Kit.Txt("TxtBoxWin", extra.gamePanel, "0");
        GameObject boxes = Kit.Obj("Boxes", extra.gamePanel);
        extra.btnBoxParent = boxes.transform;
        for (int i = 0; i < 10; i++)
        {
            Button box = Kit.Btn("Box" + (i + 1), boxes);
            Kit.Txt("Value", box.gameObject);
            box.interactable = false; // the box game opens them (ResetGamePanel)
            box.onClick.AddListener(() => extra.OnBtnBox(box));
        }
        extra.sprBox = Kit.Spr("box");
        extra.sprBoxOpen = Kit.Spr("box_open");

        extra.resultPanel = Kit.Img("ResultPanel", map, "box_result", false).gameObject;
        extra.txtWinCredits = Kit.Txt("TxtWinCredits", extra.resultPanel, "0");
        extra.txtBetCredits = Kit.Txt("TxtBetCredits", extra.resultPanel, "0");
        extra.psCoin = Ps("PsCoin", extra.resultPanel);
        Kit.Btn("BtnMapCollect", extra.resultPanel, extra.OnBtnCollect);

        extra.firstMapTipPanel = Kit.Img("FirstMapTip", go, "first_map_tip").gameObject;
        Kit.Btn("BtnStartCollect", extra.firstMapTipPanel, extra.OnBtnStartCollectMap);
        extra.firstMapTipPanel.AddComponent<AnimEffect>().type = AnimEffect.animType.scale;
        extra.exitLevelTipPanel = Kit.Img("ExitLevelTip", go, "exit_tip").gameObject;
        extra.txtExitTip = Kit.Txt("TxtExitTip", extra.exitLevelTipPanel);
        Kit.Btn("BtnExitLevel", extra.exitLevelTipPanel, extra.OnBtnExit);
        Kit.Btn("BtnCancelExit", extra.exitLevelTipPanel, extra.OnBtnCancel);
        return extra;
    }

    /// <summary>
    /// "BtnLuckyCard" and "UILuckyCardPanel" (UILuckyCardPanel): TxtCurWin, LuckyCard1..LuckyCard6
    /// (Suit, Back), BtnRed, BtnBlack, BtnHei (spade), BtnHong (heart), BtnYing (club), BtnFang
    /// (diamond), BtnLuckyCollect, and ExtraLuckyPanel (TxtCurLuckyCoin, BtnExtraLucky,
    /// BtnExtraCancel). The panel starts active: the machine's Awake looks it up.
    /// </summary>
    public static void BuildLuckyCard()
    {
        Button open = Kit.Btn("BtnLuckyCard", null);
        GameObject go = Kit.Img("UILuckyCardPanel", null, "lucky_bg").gameObject;
        UILuckyCardPanel panel = go.AddComponent<UILuckyCardPanel>();
        open.onClick.AddListener(() => panel.ShowPanel(true));
        panel.BtnLuckyCard = open;
        panel.TxtCurWin = Kit.Txt("TxtCurWin", go, "0");
        panel.listSprCradType = new List<Sprite>();
        foreach (string suit in new[] { "hei", "hong", "ying", "fang" })
        {
            panel.listSprCradType.Add(Kit.Spr("suit_" + suit));
        }
        for (int i = 0; i < 6; i++)
        {
            GameObject cardGo = Kit.Img("LuckyCard" + (i + 1), go, "lucky_card").gameObject;
            Place(cardGo, -570 + 190 * i, 0, 170, 240);
            LuckyCard card = cardGo.AddComponent<LuckyCard>();
            card.imgType = Kit.Img("Suit", cardGo);
            card.imgBg = Kit.Img("Back", cardGo, "lucky_back");
        }
        Kit.Btn("BtnRed", go, panel.OnBtnRed);
        Kit.Btn("BtnBlack", go, panel.OnBtnBlack);
        Kit.Btn("BtnHei", go, panel.OnBtnHei);
        Kit.Btn("BtnHong", go, panel.OnBtnHong);
        Kit.Btn("BtnYing", go, panel.OnBtnYing);
        Kit.Btn("BtnFang", go, panel.OnBtnFang);
        Kit.Btn("BtnLuckyCollect", go, panel.OnBtnCollect);
        panel.extraLuckyPanel = Kit.Img("ExtraLuckyPanel", go, "extra_lucky", false).gameObject;
        panel.txtCurLuckyCoin = Kit.Txt("TxtCurLuckyCoin", panel.extraLuckyPanel, "0");
        Kit.Btn("BtnExtraLucky", panel.extraLuckyPanel, panel.OnBtnExtraLucky);
        Kit.Btn("BtnExtraCancel", panel.extraLuckyPanel, panel.OnBtnCancel);
    }

    /// <summary>"Tube" (TubeController): FreeSpinBg and the LeftLight / RightLight blinkers.</summary>
    public static void BuildTube()
    {
        GameObject go = Kit.Obj("Tube");
        TubeController tube = go.AddComponent<TubeController>();
        tube.imgFreeSpinBg = Kit.Img("FreeSpinBg", go, "free_spin_bg");
        tube.LeftLight = Light("LeftLight", go);
        tube.RightLight = Light("RightLight", go);
    }

    static GameObject Light(string name, GameObject parent)
    {
        Image light = Kit.Img(name, parent, "tube_light");
        light.gameObject.AddComponent<LightScript>().MinLitgt = 0.2f;
        return light.gameObject;
    }

    /// <summary>"Bottom" (UIBottomController): WinCoinsText, BetCoinsText, FreeSpinBadge
    /// (FreeSpinView), AddBet, ReduceBet; the bar wires the bet buttons itself.</summary>
    public static GameObject BuildBottom()
    {
        GameObject go = Kit.Img("Bottom", null, "bottom_bar").gameObject;
        UIBottomController bar = go.AddComponent<UIBottomController>();
        bar.WinCoinsText = Kit.Txt("WinCoinsText", go, "0");
        bar.BetCoinsText = Kit.Txt("BetCoinsText", go, "0");
        bar.ImagE = Kit.Img("FreeSpinBadge", go, "free_spin_badge").gameObject;
        bar.FreeSpinView = Kit.Txt("FreeSpinView", bar.ImagE);
        bar.AddBet = Kit.Btn("AddBet", go);
        bar.ReduceBet = Kit.Btn("ReduceBet", go);
        return go;
    }

    /// <summary>"SpinButton" (SpinButtonScript): press to spin, hold half a second for autospin.</summary>
    public static void BuildSpinButton()
    {
        Image image = Kit.Img("SpinButton", null, "spin_normal");
        SpinButtonScript spin = image.gameObject.AddComponent<SpinButtonScript>();
        spin.OnButtonNomal = image.sprite;
        spin.OnButtonDown = Kit.Spr("spin_down");
        spin.OnButtonHold = Kit.Spr("spin_hold");
        spin.OnButtonAuto = Kit.Spr("spin_auto");
    }

    /// <summary>
    /// "SpecialRewards" (SpecialRewardController): SpecialMask; Bonus (BonusController) with the
    /// inactive QuickBonus (QuickBonuScript: Chest00..Chest05, Reward00..Reward05, Open00..Open05);
    /// the inactive Jackpot (JackpotAnimaScript, JackpotPost, a SoundEffect), parked off to the right.
    /// </summary>
    public static void BuildSpecialRewards(ExtraBonus extra)
    {
        GameObject go = Kit.Obj("SpecialRewards");
        SpecialRewardController rewards = go.AddComponent<SpecialRewardController>();
        rewards.Mask = Kit.Img("SpecialMask", go, "mask", false).gameObject;
        rewards.scroll = extra;
        rewards.BC = Kit.Obj("Bonus", go).AddComponent<BonusController>();
        rewards.BC.QuickBonus = Kit.Img("QuickBonus", rewards.BC.gameObject, "quick_bonus", false).gameObject;
        QuickBonuScript quick = rewards.BC.QuickBonus.AddComponent<QuickBonuScript>();
        quick.BC = rewards.BC;
        for (int i = 0; i < 6; i++)
        {
            Button chest = Kit.Btn("Chest0" + i, rewards.BC.QuickBonus);
            Place(chest.gameObject, (i - 2.5f) * 180, 0, 160, 160);
            SetField(quick, "Chest0" + i, chest);
            SetField(quick, "Reward0" + i, Kit.Txt("Reward0" + i, rewards.BC.QuickBonus));
            SetField(quick, "iamg0" + i, Kit.Img("Open0" + i, rewards.BC.QuickBonus, "chest_open"));
        }
        rewards.Jackpot = Kit.Img("Jackpot", go, "jackpot_panel", false).gameObject;
        rewards.Jackpot.transform.localPosition = new Vector3(1050, 0, 0);
        rewards.Jackpot.AddComponent<JackpotAnimaScript>().post = Ps("JackpotPost", rewards.Jackpot);
        SoundEffect sound = rewards.Jackpot.AddComponent<SoundEffect>();
        sound.clip = Resources.Load("Sound/Clip/jackpot", typeof(AudioClip)) as AudioClip;
    }

    /// <summary>"CardAnima" (CardAnimaController): one inactive win effect per symbol, Anim_TYPE.</summary>
    public static CardAnimaController BuildCardAnima(GameObject frame)
    {
        CardAnimaController anima = Kit.Obj("CardAnima", frame).AddComponent<CardAnimaController>();
        foreach (CardType type in System.Enum.GetValues(typeof(CardType)))
        {
            if (type != CardType.None)
            {
                Image effect = Kit.Img("Anim_" + type, Prefabs, "anim_" + type, false);
                SetField(anima, "a_" + type, effect.gameObject);
            }
        }
        return anima;
    }

    /// <summary>"Lines" (LinesController) with its inactive TempLine (LineRenderer).</summary>
    public static LinesController BuildLines(GameObject frame, CardAnimaController anima)
    {
        GameObject go = Kit.Obj("Lines", frame);
        LinesController lines = go.AddComponent<LinesController>();
        lines.CA = anima;
        lines.TempLine = Kit.Obj("TempLine", go, false);
        lines.TempLine.AddComponent<LineRenderer>();
        return lines;
    }

    /// <summary>"WinAnims/WinAnim" (WinAnimController): FiveOfKind, BigWin, MegaWin, SuperWin,
    /// TxtWin, PsText, PsCoin.</summary>
    public static void BuildWinAnim(GameObject frame)
    {
        GameObject go = Kit.Obj("WinAnim", Kit.Obj("WinAnims", frame));
        WinAnimController win = go.AddComponent<WinAnimController>();
        win.fiveKindAnim = Kit.Img("FiveOfKind", go, "five_of_kind").gameObject;
        win.winAnims = new List<GameObject>();
        foreach (string tier in new[] { "BigWin", "MegaWin", "SuperWin" })
        {
            win.winAnims.Add(Kit.Img(tier, go, tier).gameObject);
        }
        win.txtWin = Kit.Txt("TxtWin", go);
        win.psText = Ps("PsText", go);
        win.psCoin = Ps("PsCoin", go);
    }

    /// <summary>
    /// "UIPayTable" (UIPayTable): PayPanel/PayContent of PayInfo1..PayInfo15 (Card, Pay),
    /// LinePanel/LineGrid (GridLayoutGroup) of WinLine1..WinLine25 (LineRenderer), BtnLines (pays /
    /// lines switch) and BtnPayClose. It hides itself once its Start has filled it.
    /// </summary>
    public static UIPayTable BuildPayTable()
    {
        GameObject go = Kit.Img("UIPayTable", null, "paytable_bg").gameObject;
        UIPayTable table = go.AddComponent<UIPayTable>();
        table.payPanel = Kit.Obj("PayPanel", go);
        GameObject content = Kit.Obj("PayContent", table.payPanel);
        for (int i = 0; i < 15; i++)
        {
            PayInfo row = Kit.Obj("PayInfo" + (i + 1), content).AddComponent<PayInfo>();
            row.imgCard = Kit.Img("Card", row.gameObject);
            row.txtPay = Kit.Txt("Pay", row.gameObject);
        }
        table.linePanel = Kit.Obj("LinePanel", go);
        GameObject grid = Kit.Obj("LineGrid", table.linePanel);
        grid.AddComponent<GridLayoutGroup>().cellSize = new Vector2(200, 200);
        for (int i = 0; i < 25; i++)
        {
            Kit.Obj("WinLine" + (i + 1), grid).AddComponent<LineRenderer>();
        }
        table.bgCell = Kit.Img("Cell", Prefabs, "line_cell").gameObject;
        Kit.Btn("BtnLines", go, table.ShowLinePanel);
        Kit.Btn("BtnPayClose", go, () => table.ShowPanel(false));
        return table;
    }

    /// <summary>"LevelItemAnim" (LevelItemAnim, Animator).</summary>
    public static void BuildLevelItemAnim()
    {
        GameObject go = Kit.Img("LevelItemAnim", null, "level_item").gameObject;
        go.AddComponent<Animator>();
        go.AddComponent<LevelItemAnim>();
    }
}
