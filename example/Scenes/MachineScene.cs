using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One machine scene per level (Level1 plain, Level4..Level9 with their LevelNCtrl), as its scene
/// file would hold it. Objects are created in the order the scripts wake: the coin flight before
/// the top bar, the jackpot pools, ExtraBonus and the lucky-card panel before the machine, and
/// every object the machine finds in its Awake before it.
/// Reel geometry: Stack1..Stack5 sit 165 apart (x -330..330) at y 125 under the machine; each holds
/// Card0 (hidden top card, at TopPos y 125) then Card1..Card3 at y 0, -125, -250 (one card height,
/// 125, apart), so the visible rows land on the lines' rows (+125, 0, -125).
/// </summary>
public static class MachineScene
{
    public const float ReelStep = 165;
    public const float CardHeight = 125;

    public static void Build(MissionLevel level)
    {
        MachineParts.Prefabs = Kit.Obj("Prefabs", null, false);
        AnimTool animTool = Common.BuildAnimTool();
        UIPayTable payTable = null;
        Common.BuildTop(animTool, () => payTable.ShowPanel(true));
        Common.BuildPopup();
        MachineParts.BuildJackpotPools();
        ExtraBonus extra = MachineParts.BuildExtraBonus();
        MachineParts.BuildLuckyCard();
        MachineParts.BuildTube();
        GameObject bottom = MachineParts.BuildBottom();
        MachineParts.BuildSpinButton();
        MachineParts.BuildSpecialRewards(extra);

        GameObject frame = Kit.Img("MachineFrame", null, "machine_frame").gameObject;
        CardAnimaController anima = MachineParts.BuildCardAnima(frame);
        LinesController lines = MachineParts.BuildLines(frame, anima);
        MachineParts.BuildWinAnim(frame);
        MachineController mc = BuildMachine(frame, level);
        lines.MC = mc;
        lines.TempCard = mc.transform.Find("Stack1/Card1").GetComponent<RectTransform>();
        switch (level)
        {
            case MissionLevel.Level4: BuildLevel4(mc, frame); break;
            case MissionLevel.Level5: BuildLevel5(mc); break;
            case MissionLevel.Level7: BuildLevel7(mc, frame); break;
            case MissionLevel.Level8: BuildLevel8(mc, frame, bottom); break;
            case MissionLevel.Level9: BuildLevel9(mc, frame); break;
        }

        payTable = MachineParts.BuildPayTable();
        MachineParts.BuildLevelItemAnim();
        Common.BuildUnLockTip();
    }

    /// <summary>"Machine": MachineController and its three settings, the fifteen faces named after
    /// their CardType, and the five reels.</summary>
    static MachineController BuildMachine(GameObject frame, MissionLevel level)
    {
        GameObject go = Kit.Obj("Machine", frame);
        MachineController mc = go.AddComponent<MachineController>();
        mc.BGM = Resources.Load("Sound/Bgm/" + level, typeof(AudioClip)) as AudioClip;
        CardsImagesSetting faces = go.AddComponent<CardsImagesSetting>();
        foreach (CardType type in System.Enum.GetValues(typeof(CardType)))
        {
            if (type != CardType.None)
            {
                MachineParts.SetField(faces, "s_" + type, Kit.Spr(type.ToString()));
            }
        }
        go.AddComponent<CardsMultipleSetting>();
        go.AddComponent<CardsTypeSetting>().perCent_Scroll = 18;
        for (int i = 0; i < 5; i++)
        {
            BuildStack(go, i);
        }
        return mc;
    }

    static void BuildStack(GameObject machine, int index)
    {
        GameObject go = Kit.Obj("Stack" + (index + 1), machine);
        MachineParts.Place(go, (index - 2) * ReelStep, CardHeight, ReelStep, CardHeight * 4);
        StackScript stack = go.AddComponent<StackScript>();
        stack.RowIndex = index;
        stack.TopPos = new Vector2(0, CardHeight);
        for (int k = 0; k < 4; k++)
        {
            Image face = Kit.Img("Card" + k, go);
            MachineParts.Place(face.gameObject, 0, CardHeight - k * CardHeight, 150, CardHeight);
            CardScript card = face.gameObject.AddComponent<CardScript>();
            card.CardImage = face;
            card.VectorIndex = k;
            stack.CardsList.Add(face.gameObject);
        }
    }

    /// <summary>"Meter" (MeterFill, MeterRate "n/20", MeterEffect) for Level4Ctrl.</summary>
    static void BuildLevel4(MachineController mc, GameObject frame)
    {
        Level4Ctrl ctrl = mc.gameObject.AddComponent<Level4Ctrl>();
        GameObject meter = Kit.Img("Meter", frame, "meter_bg").gameObject;
        MachineParts.Place(meter, 0, 330, 600, 40);
        ctrl.imgFill = Kit.Img("MeterFill", meter, "meter_fill");
        ctrl.txtRate = Kit.Txt("MeterRate", meter, "0/20");
        ctrl.psSliderFill = MachineParts.Ps("MeterEffect", meter);
    }

    /// <summary>LongWild1..LongWild5 over the reels for Level5Ctrl.</summary>
    static void BuildLevel5(MachineController mc)
    {
        Level5Ctrl ctrl = mc.gameObject.AddComponent<Level5Ctrl>();
        for (int i = 0; i < 5; i++)
        {
            Image wild = Kit.Img("LongWild" + (i + 1), mc.gameObject, "long_wild");
            MachineParts.Place(wild.gameObject, (i - 2) * ReelStep, 0, 150, CardHeight * 3);
            ctrl.listLongWild.Add(wild.transform);
        }
    }

    /// <summary>"BetReel" of five BetCard1..BetCard5 (125 apart) and the multiplier faces
    /// bet_x0..bet_x7 for Level7Ctrl.</summary>
    static void BuildLevel7(MachineController mc, GameObject frame)
    {
        Level7Ctrl ctrl = mc.gameObject.AddComponent<Level7Ctrl>();
        ctrl.listSprBet = new List<Sprite>();
        for (int i = 0; i < 8; i++)
        {
            ctrl.listSprBet.Add(Kit.Spr("bet_x" + i));
        }
        GameObject reel = Kit.Img("BetReel", frame, "bet_reel").gameObject;
        MachineParts.Place(reel, 3 * ReelStep + 20, CardHeight * 2, 150, CardHeight * 3);
        ctrl.listTransBet = new List<Transform>();
        for (int i = 0; i < 5; i++)
        {
            Image card = Kit.Img("BetCard" + (i + 1), reel);
            card.sprite = ctrl.listSprBet[i + 2];
            MachineParts.Place(card.gameObject, 0, -CardHeight * i, 150, CardHeight);
            ctrl.listTransBet.Add(card.transform);
        }
    }

    /// <summary>Eggs Egg1..Egg5 (each with EggFull1..5), BetMask over the bet buttons, EggTip with
    /// BtnEggTipClose, opened by BtnEggTip, for Level8Ctrl.</summary>
    static void BuildLevel8(MachineController mc, GameObject frame, GameObject bottom)
    {
        Level8Ctrl ctrl = mc.gameObject.AddComponent<Level8Ctrl>();
        GameObject eggs = Kit.Obj("Eggs", frame);
        MachineParts.Place(eggs, 0, 330, 600, 80);
        ctrl.listImgEgg = new List<Image>();
        ctrl.listEggFull = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            Image egg = Kit.Img("Egg" + (i + 1), eggs, "egg");
            MachineParts.Place(egg.gameObject, (i - 2) * 100, 0, 80, 80);
            ctrl.listImgEgg.Add(egg);
            ctrl.listEggFull.Add(Kit.Img("EggFull" + (i + 1), egg.gameObject, "egg_full").gameObject);
        }
        ctrl.betMask = Kit.Img("BetMask", bottom, "mask", false).gameObject;
        ctrl.eggTipPanel = Kit.Img("EggTip", frame, "egg_tip").gameObject;
        Kit.Btn("BtnEggTipClose", ctrl.eggTipPanel, () => ctrl.ShowEggTip(false));
        Kit.Btn("BtnEggTip", frame, () => ctrl.ShowEggTip(true));
    }

    /// <summary>The frame to shake, "Tree" particles and the "Boom" burst for Level9Ctrl.</summary>
    static void BuildLevel9(MachineController mc, GameObject frame)
    {
        Level9Ctrl ctrl = mc.gameObject.AddComponent<Level9Ctrl>();
        ctrl.transMachineFrame = frame.transform;
        ctrl.psTree = MachineParts.Ps("Tree", frame);
        ctrl.BoomObj = MachineParts.Ps("Boom", MachineParts.Prefabs).gameObject;
    }
}
