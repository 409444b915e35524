/*
 * Runs a slot machine: it decides each spin's outcome from shuffled symbol strips, scores it
 * against payline patterns, moves the coins, and drives the reels through a spin state machine. A
 * spin first runs OneSpin, which charges the bet or uses a free spin, shuffles, cuts the visible
 * window, adds special symbols, nudges the outcome toward a payback band and scores it, all before
 * any reel moves. SpinAnima, a timed or manual stop, per-card CompleteStack calls and NextState
 * then carry the spin through stopping and processing back to idle. Optional components on the
 * same GameObject (ISetResult, ISetSpinStartAnim, IStopAnima, IAllCardStop, IGetFreeSpin,
 * ISetRewardLine) each replace one step. Static cost and win totals feed the payback control, and
 * pressing T runs an offline simulation that logs hit rate, spread and payback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Expects CardsImagesSetting, CardsMultipleSetting and CardsTypeSetting on the same GameObject,
/// and scene objects named Stack1 to Stack3, optionally Stack4 to Stack6, each with a StackScript.
/// </summary>
public class MachineController : MonoBehaviour
{
    /// <summary>
    /// Zero, so a manual stop during OnSpin takes the branch of AnimaStop that waits 0.2 s and then
    /// halts every reel in the same frame.
    /// </summary>
    private float StackStopFastTime = 0;
    public AudioClip BGM;

    public bool IsLog = false;

    /// <summary>
    /// Moves only through NextState, in the order Idle, OnSpin, OnStop, OnProcessing and back to
    /// Idle; OnReSpin goes to StartSpin.
    /// </summary>
    private SpinStates _spinStates = SpinStates.Idle;

    [HideInInspector]
    public UITopController UITop;
    [HideInInspector]
    public UIBottomController UIBottom;
    [HideInInspector]
    public SpecialRewardController SRController;
    [HideInInspector]
    public WinAnimController waController;
    [HideInInspector]
    public LinesController LineController;
    //广告系统
    [HideInInspector]
    public ADManager AdManager;
    //广告管理器
    [HideInInspector]
    public ADmanagerManager AdManagermanager;
    [HideInInspector]
    public ADManagerRend AdManagerRends;
    [HideInInspector]
    public PopupsControl popupe;
    [HideInInspector]
    public Popupsinstans instans;

    //投入的当前金币数(总投入)
    [HideInInspector]
    public int BetCoinsNow = 0;
    /// <summary>
    /// Index into BetList of the current stake; UpdateBetValue resets it to the top entry, and
    /// Add/ReduceBetValue keep it within 0 to BetList.Count - 1.
    /// </summary>
    [HideInInspector]
    public int BetIndex = 0;
    // A level-up from a spin's own stake moves the bet to the new top when that spin ends.
    private bool isInsertCoins = false;
    /// <summary>
    /// Set by OnPlayerLevelUp only while isInsertCoins is true, and consumed in the OnProcessing
    /// branch of NextState.
    /// </summary>
    private bool isLevelUp = false;
    //获得的金币数
    [HideInInspector]
    public long WinCoinsNow = 0;
    [HideInInspector]
    public bool IsAutoSpin = false;
    [HideInInspector]
    public int FreeSpinTime = 0;

    [HideInInspector]
    public CardsImagesSetting _cardsImageSetting;
    [HideInInspector]
    public CardsTypeSetting _cardsTypeSetting;
    [HideInInspector]
    public CardsMultipleSetting _cardsMultipleSetting;

    /// <summary>
    /// Total card objects over all reels, including each reel's extra top card, summed in Start;
    /// CompleteStack compares its counter against this.
    /// </summary>
    public int totalCardsCount = 0;
    /// <summary>
    /// Counts only paid spins; free spins skip it in OneSpin.
    /// </summary>
    public int totalSpinCount = 0;
    public int totalWinCount = 0;
    /// <summary>
    /// Static, so these two totals are shared by every MachineController and outlive a destroyed
    /// instance; ControlPayBack divides totalWin by totalCost.
    /// </summary>
    public static long totalCost = 0;
    public static long totalWin = 0;

    /// <summary>
    /// Ratio of coins won to coins staked so far, refreshed at the start of each paid or free
    /// spin's outcome control.
    /// </summary>
    public float payBack = 0;

    /// <summary>
    /// When true, AnimaStop waits an extra 2 s after stopping any reel whose result column holds a
    /// FreeSpin symbol.
    /// </summary>
    public bool isSpecialCardDelay = false;

    public VoidDelegate<CardScript> Dele_OnStackStop;
    public VoidDelegate Dele_OnSpinWinAnim;

    //返回目前状态
    public SpinStates StateOfSpin { get { return _spinStates; } }

    /// <summary>
    /// Overwritten with 15.1 at the end of Awake, so an Inspector value is replaced.
    /// </summary>
    public float AnimaSpeed = 14;                                        //滚动速度
    public WinLineNumber RewardLinesNumber = WinLineNumber.Line25;       //奖励线个数
    /// <summary>
    /// Its integer value is the number of simulated spins that Test runs.
    /// </summary>
    public TestLevel Test_Level = TestLevel.Level2;                      //测试中奖率的次数倍率

    public List<int> BetList = new List<int>();                          //投入的下注选项
    public List<SpinWinLine> WinResultList = new List<SpinWinLine>();    //记录获奖详情，giverewardline 结构(线数，奖励图标数，奖励倍率，奖励的线)

    /// <summary>
    /// One full symbol strip per reel, built by InitStacks; DisorderArrays shuffles these arrays in
    /// place on every spin.
    /// </summary>
    private List<CardType[]> SlotsList_Original = new List<CardType[]>();        //原始卡片名称集合
    public List<CardType[]> SlotsList_Result = new List<CardType[]>();           //4条轴最终结果

    /// <summary>
    /// Each entry gives, per reel, the row index a payline passes through; its length equals the
    /// reel count when built by SetRewardLines.
    /// </summary>
    public List<int[]> RewardLines = new List<int[]>();                          //25条中奖线

    /// <summary>
    /// Index 0 of each reel's card list is an extra card above the visible window, so result row r
    /// is shown by card r + 1.
    /// </summary>
    public List<List<GameObject>> AllCardsList = new List<List<GameObject>>();   //卡片结果集合，集合中包含5个列表，每一列表包含4个卡片对象

    private int _completeNumber = 0;  //计数器，记录停止移动的卡片个数，当停止移动的卡片个数为15后（4个不记录），发布 AllCardStop 消息
    /// <summary>
    /// Used only by the payback simulation, where it counts Scroll results across all simulated
    /// spins until SpinTest reads and clears it.
    /// </summary>
    private int _scrollTime = 0;

    //----------------------------------
    private int[,] OriginalRewardLines_Five =
   {
        {1,1,1,1,1,1},
        {0,0,0,0,0,0},
        {2,2,2,2,2,2},
        {0,0,1,2,2,2},
        {2,2,1,0,0,0},
        {0,1,1,1,2,2},
        {2,1,1,1,0,0},
        {1,0,2,0,1,1},
        {1,0,0,0,1,1},
        {1,2,2,2,1,1},
        {1,2,1,2,1,1},
        {1,1,0,0,0,0},
        {2,1,0,0,0,0},
        {0,1,2,2,2,2},
        {2,0,2,0,2,2},
        {0,2,1,2,1,1},
        {2,0,0,0,2,2},
        {0,1,0,1,0,0},
        {1,1,2,2,2,2},
        {0,0,2,2,2,2},
        {2,1,2,1,2,2},
        {0,2,0,2,0,0},
        {2,2,0,0,0,0},
        {0,2,2,2,0,0},
        {1,0,1,2,1,1},
        {2,2,1,1,1,1},
        {1,1,1,0,0,0},
        {1,1,1,2,2,2},
        {2,2,2,1,0,0},
        {2,2,2,1,1,1},
        {2,2,2,0,0,0},
        {0,0,1,1,1,1},
        {0,1,1,1,0,0},
        {2,1,0,1,2,2},
        {1,0,1,0,1,1},
        {0,0,0,1,1,1},
        {0,0,0,2,2,2},
        {1,2,1,0,1,1},
        {0,0,0,1,2,2},
        {2,1,1,1,2,2},
        {0,1,2,1,0,0},
        {0,2,1,2,0,0},
        {2,0,1,0,2,2},
        {1,1,2,1,1,1},
        {0,0,2,0,0,0},
        {2,2,0,2,2,2},
        {1,1,0,1,1,1},
        {1,2,1,2,0,0},
        {0,0,1,0,0,0},
        {2,2,1,2,2,2}
    };
    //结果赔率容差设定(平均每次获奖赔付多少倍左右)
    private float tarHighWinRate = 1.5f;
    /// <summary>
    /// Together with tarHighWinRate this forms the band that ControlWinRate steers payBack toward;
    /// ControlPayBack narrows it from player level 11 on.
    /// </summary>
    private float tarLowWinRate = 0.8f;
    /// <summary>
    /// Also marks whether a simulation is running: while false, Test refuses to start again and
    /// JudgeReward skips the IGetFreeSpin component.
    /// </summary>
    private bool isFinishTest = true;
    //----------------------------------------------

    void Awake()
    {
        // Set first so the static reference is available to anything the rest of Awake triggers.
        curMachine = this;

        UITop = FindObjectOfType<UITopController>();
        UIBottom = FindObjectOfType<UIBottomController>();
        SRController = FindObjectOfType<SpecialRewardController>();
        waController = FindObjectOfType<WinAnimController>();
        LineController = FindObjectOfType<LinesController>();
        AdManager = FindObjectOfType<ADManager>();
        AdManagermanager = FindObjectOfType<ADmanagerManager>();
        AdManagerRends = FindObjectOfType<ADManagerRend>();
        popupe = FindObjectOfType<PopupsControl>();
        instans = FindObjectOfType<Popupsinstans>();

        // Must be set before EventHandle, which subscribes UILuckyCardPanel.instance to spin
        // events.
        UILuckyCardPanel.instance = FindObjectOfType<UILuckyCardPanel>();
        // Runs before InitStacks and every scoring call because those read the setting components
        // this fills in; a missing component throws and stops the rest of Awake.
        CheckScripts();
        EventHandle();
        // InitStacks needs _cardsTypeSetting from CheckScripts, and SetRewardLines needs
        // AllCardsList from InitAllCards to know how many reels each line covers.
        InitStacks();
        InitAllCards();
        SetRewardLines((int)this.RewardLinesNumber);

        // Raised only after EventHandle, so handlers it subscribed, such as
        // ExtraBonus.OnMachineInit, receive it.
        if (Dele_MachineInit != null)
            Dele_MachineInit();

        AnimaSpeed = 15.1f;
    }

    void Start()
    {
        // Start runs after every Awake, so listeners that subscribed to Dele_UpdateBetValue in any
        // Awake receive the first bet value.
        UpdateBetValue();
        AudioManager.Instance().PlayMusic(BGM);
        for (int i = 0; i < AllCardsList.Count; i++)
        {
            for (int j = 0; j < AllCardsList[i].Count; j++)
            {
                // Counts one per card, so with five reels of four card objects the total is 20.
                totalCardsCount++;
            }
        }
    }

    void Update()
    {
        // Debug entry for the payback simulation.
        if (Input.GetKeyDown(KeyCode.T))
            Test();
    }

    #region 函数
    //Bug 1 -- Script should not be null
    //Bug 2 -- StackScript.cs isn't match CardsImageSetting.cs
    void CheckScripts()
    {
        // The assignment inside the condition stores the component while testing it.
        if ((_cardsImageSetting = this.GetComponent<CardsImagesSetting>()) == null)  //图片
            throw new Exception("Missing Component : CardsImagesSetting!");
        if (this.GetComponent<CardsMultipleSetting>() == null)  //图片数量对倍率
            throw new Exception("Missing Component : CardsMultipleSetting!");
        this._cardsMultipleSetting = this.GetComponent<CardsMultipleSetting>();
        if (this.GetComponent<CardsTypeSetting>() == null)  //图片和数量
            throw new Exception("Missing Component : CardsTypeSetting!");
        this._cardsTypeSetting = this.GetComponent<CardsTypeSetting>();
    }

    //打乱结果集合
    //返回打乱后的集合
    public void DisorderArrays(List<CardType[]> list)
    {
        // Shuffles every reel strip in place by giving each symbol a random byte key and sorting
        // the strip by those keys; the random draw covers all strips at once, so each strip uses
        // its own slice of the byte buffer.
        int length = 0;
        int index = 0;
        System.Random random = new System.Random();
        foreach (CardType[] arr in list)
        {
            length += arr.Length;
        }
        Byte[] nums = new Byte[length];
        random.NextBytes(nums);
        for (int i = 0; i < list.Count; i++)
        {
            Byte[] results = new Byte[list[i].Length];
            for (int j = 0; j < list[i].Length; j++)
            {
                results[j] = nums[index];
                index++;
            }
            // Array.Sort with a key array reorders list[i] by the matching random bytes, which
            // produces the shuffle; the results array is discarded afterwards.
            Array.Sort(results, list[i]);
        }
    }
    //奖励结果枚举
    public List<SpinWinLine> JudgeReward(List<CardType[]> ct, bool isCheckFreespin = true)
    {
        // Scores a result grid ct, where ct[reel][row] is a visible symbol, and returns one
        // SpinWinLine per winning payline plus entries for Bonus, Scroll, Jackpot and, when
        // isCheckFreespin is true, FreeSpin.
        List<SpinWinLine> list = new List<SpinWinLine>();
        for (int i = 0; i < this.RewardLines.Count; i++)
        {
            SpinWinLine _spinResult = new SpinWinLine();
            CardType _winType = CardType.None;
            int[] _rl = this.RewardLines[i];
            int lineCount = 0;  //记录通过判断的卡片数，用于得到 winNum

            // Walks the line left to right, and lineCount always equals j here because any
            // mismatch breaks out of the loop.
            for (int j = 0; j < _rl.Length; j++)
            {
                int _rlIndex = _rl[j];  //_rl上每一个值
                //判断是否为 Sprcial 型图片，是的话就结束循环
                if (ct[j][_rlIndex] == CardType.Scroll || ct[j][_rlIndex] == CardType.FreeSpin || ct[j][_rlIndex] == CardType.Bonus || ct[j][_rlIndex] == CardType.Jackpot)
                {
                    // A special symbol ends the line; the win is kept only if three or more reels
                    // already matched.
                    if (lineCount >= 3)
                    {
                        list.Add(_spinResult);    //线上满足中奖条件的卡片数大于 3 个，添加进 List
                    }
                    break;
                }
                //为Wild/第一张满足条件/切换一种新的满足条件的卡片时，判断为符合条件的卡片
                if (ct[j][_rlIndex] == CardType.Wild || _winType == CardType.None || ct[j][_rlIndex] == _winType)
                {
                    if (ct[j][_rlIndex] != CardType.Wild)
                        _winType = ct[j][_rlIndex];
                    // The +1 skips the extra top card of each reel so the transform is the one
                    // actually showing this row.
                    _spinResult.listWinCard.Add(AllCardsList[lineCount][_rlIndex + 1].transform);
                    lineCount++;
                    if (lineCount >= 3)
                    {
                        _spinResult.WinLine = _rl;
                        _spinResult.WinNum = lineCount;
                        _spinResult.WinType = _winType;
                        // The multiplier table is indexed by match length minus three: index 0 for
                        // three in a row, 1 for four, 2 for five.
                        _spinResult.WinMultiple = _cardsMultipleSetting.GetMultiple(_winType)[lineCount - 3];
                    }
                    // A match on every reel has no later mismatch to add it, so it is added here;
                    // a line made only of Wilds still has WinType None at this point and is scored
                    // as Wild.
                    if (lineCount == AllCardsList.Count)  //5个一样的图片（5条连线）
                    {
                        if (_spinResult.WinType == CardType.None)
                        {
                            _spinResult.WinType = CardType.Wild;
                            _spinResult.WinMultiple = _cardsMultipleSetting.GetMultiple(CardType.Wild)[lineCount - 3];
                        }
                        list.Add(_spinResult);
                        break;
                    }
                }
                //不满足条件时，判断线上有无满足条件的卡片数，有的话加入List，并退出循环
                else
                {
                    if (lineCount >= 3)
                    {
                        list.Add(_spinResult);
                    }
                    break;
                }
            }//end for 1
        }//end for 2
        //数结果集中Special型图片数,如果有3个或3个以上，则给出Special型图片相应倍率的结果
        int freeTime = 0;
        int bonusTime = 0;
        int scrollTime = 0;
        int jackpotNum = 0;
        foreach (var i in ct)
        {
            foreach (var j in i)
            {
                if (j == CardType.FreeSpin)
                    freeTime++;
                if (j == CardType.Bonus)
                    bonusTime++;
                if (j == CardType.Scroll)
                    scrollTime++;
                if (j == CardType.Jackpot)
                    jackpotNum++;
            }
        }
        // Three or more Bonus symbols give one Bonus entry, with the count capped at 5.
        if (bonusTime >= 3)
        {
            if (bonusTime > 5)
            {
                bonusTime = 5;
            }
            SpinWinLine _spinResult = new SpinWinLine(CardType.Bonus, bonusTime);
            _spinResult.WinLine = new int[1];
            list.Add(_spinResult);
        }
        // Any Scroll gives an entry whose count is the Scroll total plus three, so one Scroll
        // yields a count of 4.
        if (scrollTime > 0)
        {
            SpinWinLine _spinResult = new SpinWinLine(CardType.Scroll, scrollTime + 3);
            // A one-element WinLine keeps the logging loop in GetWinCoins working for these
            // non-line entries.
            _spinResult.WinLine = new int[1];
            list.Add(_spinResult);
        }
        if (jackpotNum >= 3)
        {
            if (jackpotNum > 5)
            {
                jackpotNum = 5;
            }
            SpinWinLine _spinResult = new SpinWinLine(CardType.Jackpot, jackpotNum);
            _spinResult.WinLine = new int[1];
            list.Add(_spinResult);
        }

        // With isCheckFreespin false, free-spin symbols neither award nor add free spins.
        if (!isCheckFreespin) return list;

        if (freeTime >= 3)
        {
            //超级免费转动分支
            // The payback test's simulated spins (isFinishTest false) leave the component alone.
            if (GetComponent<IGetFreeSpin>() != null && isFinishTest)
            {
                GetComponent<IGetFreeSpin>().GetFreeSpin();
            }
            else
            {
                if (freeTime > 5)
                {
                    freeTime = 5;
                }
                SpinWinLine _spinResult = new SpinWinLine(CardType.FreeSpin, freeTime);
                // The award comes from the FreeSpin row of the multiplier table, indexed by the
                // capped count minus three, and is added to FreeSpinTime immediately; Simulation
                // undoes that addition.
                _spinResult.FreeSpinTimes = _cardsMultipleSetting.GetMultiple(CardType.FreeSpin)[freeTime - 3];
                _spinResult.WinLine = new int[1];
                FreeSpinTime += _spinResult.FreeSpinTimes;
                list.Add(_spinResult);
            }
        }
        return list;

    }
    //组装结果（4条或5条）
    public List<CardType[]> SpinResult(List<CardType[]> list)
    {
        // Cuts the visible window from each shuffled strip: the first three symbols, or four when
        // the reels hold five card objects (four visible plus the extra top card). Each window is
        // a new array, so later edits to the result leave the strips alone.
        List<CardType[]> cardTypeList = new List<CardType[]>();
        foreach (var i in list)
        {
            CardType[] ct = new CardType[3] { i[0],i[1],i[2] };
            if (AllCardsList[0].Count - 1==4)
            {
                ct = new CardType[4] { i[0],i[1],i[2],i[3] };
            }
            cardTypeList.Add(ct);
        }
        return cardTypeList;
    }
    //检测并添加 Special 型图片结果
    public List<CardType[]> SetSpecialCard(List<CardType[]> list)
    {
        // Optionally places one Scroll at a random visible cell, then, during free spins, replaces
        // every FreeSpin symbol with a random small symbol.
        System.Random _ran = new System.Random();
        // Next(100) returns 0 to 99, so perCent_Scroll is the chance in percent of placing one
        // Scroll.
        int specialRan = _ran.Next(100);  //范围从 1 - 100
        int stackRan = _ran.Next(this.AllCardsList.Count);
        // The visible row count is the card count minus the extra top card, so cardRan always
        // falls inside a result window.
        int cardRan = _ran.Next(this.AllCardsList[0].Count - 1);
        if (specialRan < _cardsTypeSetting.perCent_Scroll)  //概率20%
        {
            list[stackRan][cardRan] = CardType.Scroll;
        }
        //FreeSpin期间DisorderArrays方法洗牌时，屏蔽freespin出现
        if (FreeSpinTime > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list[i].Length; j++)
                {
                    if (list[i][j] == CardType.FreeSpin)
                        list[i][j] = RandomCardType();
                }
            }
        }
        return list;
    }

    public CardType RandomCardType(bool isSmall = true)
    {
        // Unity's integer Random.Range excludes its upper bound, so the result is one of the enum
        // values 6 to 9, or 11 to 14 when isSmall is false.
        var cardType = CardType.Type_J;
        if (isSmall)
            cardType = (CardType)(UnityEngine.Random.Range(6, 10));
        else
            cardType = (CardType)(UnityEngine.Random.Range(11, 15));
        return cardType;
    }

    #region test
    /// <summary>
    /// Without an ISetRewardLine component, copies the first `line` rows of the built-in pattern
    /// table, each cut to the reel count. The table has 50 rows and 6 columns, so `line` must not
    /// exceed 50, and its row values only reach 0 to 2, so the fourth visible row of four-row reels
    /// is never on a line.
    /// </summary>
    public void SetRewardLines(int line)
    {
        if (GetComponent<ISetRewardLine>() == null)
        {
            for (int i = 0; i < line; i++)
            {
                int[] arr = new int[AllCardsList.Count];
                for (int j = 0; j < AllCardsList.Count; j++)
                {
                    arr[j] = OriginalRewardLines_Five[i, j];
                }
                RewardLines.Add(arr);
            }
        }
        else
        {
            GetComponent<ISetRewardLine>().SetRewardLine(line);
        }
    }
    #endregion

    //投入
    private void InsertCoins()
    {
        //setexppoints:更新经验条
        isInsertCoins = true;
        // AddExp can raise Dele_PlayerLevelUp synchronously; the flag makes OnPlayerLevelUp
        // postpone the new bet list until the spin finishes, so the stake charged here stays the
        // one that was shown.
        DataManager.Instance().AddExp(BetCoinsNow);
        isInsertCoins = false;
        //更新本局开始前的玩家总金币数
        DataManager.Instance().TotalCoins -= BetCoinsNow;
        // Integer division puts one percent of the stake into the piggy bank, rounded down: a bet
        // of 250 adds 2.
        DataManager.Instance().PiggyBankCoins += BetCoinsNow / 100;
    }
    /// <summary>
    /// 结果枚举
    /// </summary>
    /// <returns></returns>
    public long GetWinCoins()
    {
        // Integer division gives the stake per line: 1000 over 25 lines is 40, and any bet under
        // 25 gives 0. The payout is the sum of all result multipliers times that per-line stake.
        int betPerLine = BetCoinsNow / (int)RewardLinesNumber;
        int totalMultiple = 0;

        foreach (var i in WinResultList)
        {
            // Builds a debug line only; Logger prints it when IsLog is true.
            string lineText = "RewardLine: ";
            foreach (var j in i.WinLine)
            {
                lineText += (j.ToString() + "-");
            }
            Logger("Get: " + i.WinNum + " Symbol || RewardType: " + i.WinType + " || RewardMul: " + i.WinMultiple + " || RewardLine" + lineText);
            totalMultiple += i.WinMultiple;
        }
        return totalMultiple * betPerLine;
    }
    /// <summary>
    /// 公开method:转动方法与停止方法
    /// </summary>
    public void MachineSpin()
    {
        // Handles the spin button: from Idle it starts one spin, and during OnSpin it cancels the
        // scheduled stop and halts the reels at once; other states ignore the press.
        switch (_spinStates)
        {
            case SpinStates.Idle:
                // Auto and free spins start their own next spin from NextState, so a manual press
                // here would start a second spin on top of that chain.
                if (IsAutoSpin || FreeSpinTime > 0)
                    return;//限制快速按下spin;会破坏autospin
                OneSpin();
                break;
            case SpinStates.OnSpin:
                CancelInvoke("McStopAnima");
                // With ISetSpinStartAnim present the press is ignored here, and that component
                // handles stopping.
                if (GetComponent<ISetSpinStartAnim>() == null)
                {
                    StopAnima(StackStopFastTime);
                }
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// 进行一次转动
    /// </summary>
    private void OneSpin()
    {
        //检测钱是否够，不够提示
        if (DataManager.Instance().TotalCoins - BetCoinsNow < 0 && FreeSpinTime <= 0)
        {
            UITop.ShowShop();
            return;
        }
        if (FreeSpinTime <= 0)
        {
            totalSpinCount++;
            totalCost += BetCoinsNow;
        }
        if (Dele_OnSpinInit != null)
            Dele_OnSpinInit();
        //清理旧记录
        ReSetSlots();
        //投入判断
        if (FreeSpinTime == 0)
            InsertCoins();
        else
            FreeSpinTime--;

        TubeController.instance.CheckFreeSpinBg();

        // The whole outcome, including payback control, overrides and test forcing, is fixed
        // before any reel animates, and JudgeReward runs last so the payout matches the symbols
        // that are shown.
        DisorderArrays(SlotsList_Original);  //打乱
        SlotsList_Result = SpinResult(SlotsList_Original); //取结果
        SlotsList_Result = SetSpecialCard(SlotsList_Result);  //额外处理结果集 - 把 Special 型图片加入队列当中

        ControlPayBack();

        // An ISetResult component may replace the grid after payback control, so its changes are
        // not steered by ControlWinRate.
        if (GetComponent<ISetResult>() != null)  //UIView中覆盖了此接口
        {
            GetComponent<ISetResult>().SetResult();
        }
        //Test BigWin
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, a pending test flag forces row 0 of every reel to one symbol; if several
            // flags are set, the last matching assignment wins, and all flags are cleared after
            // one use.
            if (TestTool.isNeedBigWin || TestTool.isNeedBonus || TestTool.isNeedFreeSpin || TestTool.isNeedFiveKind || TestTool.isNeedJackpot)
            {
                var _type = CardType.Type_J;
                if (TestTool.isNeedBigWin)
                    _type = CardType.Wild;
                if (TestTool.isNeedBonus)
                    _type = CardType.Bonus;
                if (TestTool.isNeedFreeSpin)
                    _type = CardType.FreeSpin;
                if (TestTool.isNeedFiveKind)
                    _type = CardType.Type_J;
                if (TestTool.isNeedJackpot)
                    _type = CardType.Jackpot;
                for (int i = 0; i < SlotsList_Result.Count; i++)
                {
                    SlotsList_Result[i][0] = _type;
                }
                TestTool.isNeedBigWin = false;
                TestTool.isNeedBonus = false;
                TestTool.isNeedFreeSpin = false;
                TestTool.isNeedFiveKind = false;
                TestTool.isNeedJackpot = false;
            }
        }
        // Writes the grid to the card objects before scoring, because JudgeReward collects those
        // objects' transforms for the win animation.
        SetCardType(SlotsList_Result);  //根据结果集给所有图片轴赋值
        WinResultList = JudgeReward(SlotsList_Result);//根据结果集判断中奖结果
        WinCoinsNow = GetWinCoins();//按照判断结果集查询并计算相应赔率
        //触发下一个状态,UIView中覆盖了此接口
        if (GetComponent<ISetSpinStartAnim>() != null)
        {
            GetComponent<ISetSpinStartAnim>().SetSpinStartAnim();
        }
        else//otherwise
        {
            SpinAnima();
        }
    }

    /// <summary>
    /// 控制玩家总盈利水平
    /// </summary>
    private void ControlPayBack()
    {
        // Updates payBack and the target band, then lets ControlWinRate adjust the grid only for
        // players at level 6 or above. Below level 11 the band stays 0.8 to 1.5, from 11 it is
        // 0.90 to 0.95, and from 30 it is 0.85 to 0.90.
        payBack = totalWin * 1f / totalCost;
        if (DataManager.Instance().PlayerLevel >= 11)
        {
            tarHighWinRate = 0.95f;
            tarLowWinRate = tarHighWinRate - 0.05f;
            if (DataManager.Instance().PlayerLevel >= 30)
            {
                tarHighWinRate = 0.9f;
                tarLowWinRate = tarHighWinRate - 0.05f;
            }
        }
        if (DataManager.Instance().PlayerLevel >= 6)
        {
            ControlWinRate();
        }
    }
    //wild,scroll不适合作为回顾特殊控制的卡片
    private void ControlWinRate()
    {
        // Above the band, Wild symbols in the first two reels and FreeSpin symbols in later reels
        // become random small symbols, lowering the chance of a line win or free spins.
        if (payBack > tarHighWinRate)
        {
            for (int i = 0; i < SlotsList_Result.Count; i++)
            {
                for (int j = 0; j < SlotsList_Result[i].Length; j++)
                {
                    if (i <= 1 && SlotsList_Result[i][j] == CardType.Wild)
                    {
                        SlotsList_Result[i][j] = RandomCardType();
                    }
                    if (i > 1 && SlotsList_Result[i][j] == CardType.FreeSpin)
                    {
                        SlotsList_Result[i][j] = RandomCardType();
                    }
                }
            }
        }
        // Below the band, Range(0, 100) > 90 holds for 91 to 99, so 9 spins in 100 get a forced
        // win.
        if (payBack < tarLowWinRate && UnityEngine.Random.Range(0, 100) > 90)
        {
            var mustWin = RandomCardType(false);
            print("mustWin:" + mustWin);
            var mustWinLine = RewardLines[UnityEngine.Random.Range(0, RewardLines.Count)];
            // The exclusive upper bound means five reels give a forced length of 3 or 4, written
            // along a random payline from the first reel.
            var mustWinLength = UnityEngine.Random.Range(3, AllCardsList.Count);
            for (int i = 0; i < mustWinLength; i++)
            {
                SlotsList_Result[i][mustWinLine[i]] = mustWin;
            }
        }
    }

    /// <summary>
    /// 公开method：状态判断和触发
    /// </summary>
    public void NextState()
    {
        // Advances the spin state one step per call. SpinAnima moves Idle to OnSpin, StopAnima
        // moves OnSpin to OnStop, DelayNextState moves OnStop to OnProcessing and credits the win,
        // and a later call returns to Idle.
        switch (_spinStates)
        {
            case SpinStates.Idle:
                Logger("OnSpin");
                UIBottom.SetButtonActive(false);
                if (Dele_OnSpinStart != null)
                {
                    Dele_OnSpinStart();
                }

                AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnSpin");
                _spinStates = SpinStates.OnSpin;
                break;

            case SpinStates.OnSpin:
                Logger("OnStop");
                _spinStates = SpinStates.OnStop;
                break;

            case SpinStates.OnStop:
                Logger("OnProcessing");
                _spinStates = SpinStates.OnProcessing;
                if (Dele_Processing != null)
                {
                    Dele_Processing();
                }
                //展示结果
                ShowResult();
                break;

            case SpinStates.OnReSpin:
                Logger("StartSpin");
                _spinStates = SpinStates.StartSpin;
                break;

            case SpinStates.OnProcessing:
                //展示奖励
                UIBottom.SetButtonActive(true);
                if (Dele_Idle != null)
                    Dele_Idle();
                Logger("Idle");
                _spinStates = SpinStates.Idle;
                // Applies a level-up that happened while InsertCoins ran, now that the spin has
                // ended.
                if (isLevelUp)
                {
                    isLevelUp = false;
                    UpdateBetValue();
                }

                if (FreeSpinTime > 0 || IsAutoSpin)
                    Invoke("OneSpin", 0.2f);
                break;
        }
    }


    //真正的重置槽:WinRecordLately相关还没做
    private void ReSetSlots()
    {
        // Clears the previous spin's payout and results before the new outcome is computed.
        this.WinCoinsNow = 0;
        this.WinResultList.Clear();
    }

    //轴数量变化时，于此处增删 StackN
    private void InitStacks()
    {
        // Rebuilds the per-reel strips from CardsTypeSetting; with IsAllStackIdentical every reel
        // gets its own copy of the common strip, so DisorderArrays shuffles them independently.
        // Reels 2 to 6 are added only if their Stack object exists, which keeps SlotsList_Original
        // the same length as AllCardsList.
        SlotsList_Original.Clear();
        _cardsTypeSetting.Stack_Common.Clear();
        JoinCards();
        if (_cardsTypeSetting.IsAllStackIdentical)
        {
            _cardsTypeSetting.Stack_01 = _cardsTypeSetting.Stack_Common.ToArray();
            _cardsTypeSetting.Stack_02 = _cardsTypeSetting.Stack_Common.ToArray();
            _cardsTypeSetting.Stack_03 = _cardsTypeSetting.Stack_Common.ToArray();
            _cardsTypeSetting.Stack_04 = _cardsTypeSetting.Stack_Common.ToArray();
            _cardsTypeSetting.Stack_05 = _cardsTypeSetting.Stack_Common.ToArray();
            _cardsTypeSetting.Stack_06 = _cardsTypeSetting.Stack_Common.ToArray();
        }
        SlotsList_Original.Add(_cardsTypeSetting.Stack_01);
        if (GameObject.Find("Stack2"))
            SlotsList_Original.Add(_cardsTypeSetting.Stack_02);
        if (GameObject.Find("Stack3"))
            SlotsList_Original.Add(_cardsTypeSetting.Stack_03);
        if (GameObject.Find("Stack4"))
            SlotsList_Original.Add(_cardsTypeSetting.Stack_04);
        if (GameObject.Find("Stack5"))
            SlotsList_Original.Add(_cardsTypeSetting.Stack_05);
        if (GameObject.Find("Stack6"))
            SlotsList_Original.Add(_cardsTypeSetting.Stack_06);
    }

    private void InitAllCards()
    {
        // Stack1 to Stack3 are required and throw if missing; Stack4 to Stack6 are optional.
        AllCardsList.Add(GameObject.Find("Stack1").GetComponent<StackScript>().CardsList);
        AllCardsList.Add(GameObject.Find("Stack2").GetComponent<StackScript>().CardsList);
        AllCardsList.Add(GameObject.Find("Stack3").GetComponent<StackScript>().CardsList);
        if (GameObject.Find("Stack4"))
            AllCardsList.Add(GameObject.Find("Stack4").GetComponent<StackScript>().CardsList);
        if (GameObject.Find("Stack5"))
            AllCardsList.Add(GameObject.Find("Stack5").GetComponent<StackScript>().CardsList);
        if (GameObject.Find("Stack6"))
            AllCardsList.Add(GameObject.Find("Stack6").GetComponent<StackScript>().CardsList);

    }
    //统计卡片数量
    private void JoinCards()
    {
        // SetData is called first so the c_ counts read below are current; each symbol is added as
        // many times as its count, so the counts set each symbol's weight on the strip.
        _cardsTypeSetting.SetData();

        for (int i = 0; i < _cardsTypeSetting.c_Type_A; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_A);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_K; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_K);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_Q; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_Q);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_J; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_J);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_10; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_10);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_One; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_One);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_Two; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_Two);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_Three; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_Three);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_Four; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_Four);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Type_Five; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Type_Five);
        }
        for (int i = 0; i < _cardsTypeSetting.c_FreeSpin; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.FreeSpin);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Bonus; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Bonus);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Wild; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Wild);
        }
        for (int i = 0; i < _cardsTypeSetting.c_Jackpot; i++)
        {
            _cardsTypeSetting.Stack_Common.Add(CardType.Jackpot);
        }
    }

    //最后统一结果
    private void SetCardType(List<CardType[]> ct)
    {
        // Each reel's extra top card gets result row 2, and card j + 1 gets row j.
        for (int i = 0; i < ct.Count; i++)
        {
            CardType[] _ct = ct[i];
            AllCardsList[i][0].GetComponent<CardScript>().TypeOfCard = ct[i][2];//首值较大
            for (int j = 0; j < _ct.Length; j++)
            {
                AllCardsList[i][j + 1].GetComponent<CardScript>().TypeOfCard = ct[i][j];
            }
        }
    }

    //下注
    private void UpdateBetValue()
    {
        // Level N unlocks a list of bet options. Levels 1 to 20 are fixed (4 options at level 1,
        // one more per level up to 20 options), and higher levels add the first PlayerLevel
        // entries of BetsArray, skipping duplicates. This also runs on every level-up; one that a
        // spin's stake gives waits until that spin ends.
        int bet = 0;
        // Level 1 adds without clearing, so it relies on BetList being empty, as it is on the
        // first call from Start.
        switch (DataManager.Instance().PlayerLevel)
        {
            case 1:
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                break;

            case 2:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);


                break;
            case 3:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);


                break;
            case 4:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);


                break;
            case 5:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                break;
            case 6:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                break;
            case 7:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                break;
            case 8:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                break;
            case 9:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                break;
            case 10:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                break;
            case 11:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                break;
            case 12:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                break;
            case 13:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                break;
            case 14:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                break;
            case 15:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                BetList.Add(DataManager.BetsArray[17]);
                break;
            case 16:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                BetList.Add(DataManager.BetsArray[17]);
                BetList.Add(DataManager.BetsArray[18]);
                break;
            case 17:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                BetList.Add(DataManager.BetsArray[17]);
                BetList.Add(DataManager.BetsArray[18]);
                BetList.Add(DataManager.BetsArray[19]);
                break;
            case 18:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                BetList.Add(DataManager.BetsArray[17]);
                BetList.Add(DataManager.BetsArray[18]);
                BetList.Add(DataManager.BetsArray[19]);
                break;
            case 19:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                BetList.Add(DataManager.BetsArray[17]);
                BetList.Add(DataManager.BetsArray[18]);
                BetList.Add(DataManager.BetsArray[19]);
                break;
            case 20:
                BetList.Clear();
                BetList.Add(DataManager.BetsArray[0]);
                BetList.Add(DataManager.BetsArray[1]);
                BetList.Add(DataManager.BetsArray[2]);
                BetList.Add(DataManager.BetsArray[3]);
                BetList.Add(DataManager.BetsArray[4]);
                BetList.Add(DataManager.BetsArray[5]);
                BetList.Add(DataManager.BetsArray[6]);
                BetList.Add(DataManager.BetsArray[7]);
                BetList.Add(DataManager.BetsArray[8]);
                BetList.Add(DataManager.BetsArray[9]);
                BetList.Add(DataManager.BetsArray[10]);
                BetList.Add(DataManager.BetsArray[11]);
                BetList.Add(DataManager.BetsArray[12]);
                BetList.Add(DataManager.BetsArray[13]);
                BetList.Add(DataManager.BetsArray[14]);
                BetList.Add(DataManager.BetsArray[15]);
                BetList.Add(DataManager.BetsArray[16]);
                BetList.Add(DataManager.BetsArray[17]);
                BetList.Add(DataManager.BetsArray[18]);
                BetList.Add(DataManager.BetsArray[19]);
                break;
            default:
                // Above level 20 the list is not cleared; it adds BetsArray entries 0 to
                // PlayerLevel - 1 that are not already present, so going from 20 to 21 adds only
                // entry 20. BetsArray must hold at least PlayerLevel entries.
                for (int i = 0; i < DataManager.Instance().PlayerLevel; i++)
                {
                    bet = DataManager.BetsArray[i];
                    if (!BetList.Contains(bet))
                        BetList.Add(DataManager.BetsArray[i]);
                }

                break;
        }

        // Every rebuild selects the highest bet now available.
        BetIndex = BetList.Count - 1;
        BetCoinsNow = BetList[BetIndex];

        // update bet value in bottom info view
        if (Dele_UpdateBetValue != null)
        {
            Dele_UpdateBetValue(BetCoinsNow);
        }
    }

    //设置下注的info面板初始值
    public void SetBetValue(int index)
    {
        // index must be a valid BetList position; the new value is pushed to Dele_UpdateBetValue
        // listeners.
        BetCoinsNow = BetList[index];
        if (Dele_UpdateBetValue != null)
        {
            Dele_UpdateBetValue(BetCoinsNow);
        }
    }

    //特殊奖励
    private void SpecialReward()
    {

    }

    //展示结果
    private void ShowResult()
    {
        //加进账号
        DataManager.Instance().TotalCoins += this.WinCoinsNow;
        // Only credited wins reach totalWin, so payBack reflects paid-out coins.
        totalWin += WinCoinsNow;
        this.waController.StartWinAnim();
    }

    /// <summary>
    /// 触发轴动画,与停止状态之间存在until延时等待
    /// </summary>
    public void SpinAnima()
    {
        // Starts every reel, enters OnSpin, and schedules the automatic stop one second later;
        // MachineSpin cancels that schedule on a manual stop.
        foreach (var i in GetComponentsInChildren<StackScript>())
        {
            i.CanAnima = true;
            i.StackCardsAnima();
        }
        NextState();
        Invoke("McStopAnima", 1.0f);
    }

    private void McStopAnima()
    {
        // An IStopAnima component fully replaces the default stop, including the state change
        // StopAnima would make.
        if (GetComponent<IStopAnima>() != null)
        {
            GetComponent<IStopAnima>().StopAnima();
        }
        else
        {
            StopAnima(0.3f);
        }
    }

    /// <summary>
    /// 纠正轮子停止动作形为
    /// </summary>
    public void StopAnima(float stackStopTime = 0.3f)
    {
        // Enters OnStop before the reels begin halting, so a second press no longer reaches the
        // OnSpin branch of MachineSpin.
        NextState();
        StartCoroutine(AnimaStop(stackStopTime));
    }

    public IEnumerator AnimaStop(float time)
    {
        // A time of 0 waits 0.2 s and then stops all reels in one frame; otherwise reels stop one
        // after another in hierarchy order, each followed by time plus any special delay, so with
        // 0.3 and a FreeSpin on a reel the gap after it is 2.3 s.
        if (time == 0)
        {
            yield return new WaitForSeconds(0.2f);
        }
        //帧前较快旋转，然后才是启动下一轴，不需要下一轴再制造一次minSpeed
        foreach (StackScript ss in GetComponentsInChildren<StackScript>())
        {
            ss.CanAnima = false;
            if (time != 0)
                yield return new WaitForSeconds(time + GetSpecialCardDelayTime(ss.RowIndex));
        }
        yield return null;
    }

    /// <summary>
    /// stackCol is the reel's RowIndex, used as an index into SlotsList_Result, so it must lie
    /// within the reel count.
    /// </summary>
    float GetSpecialCardDelayTime(int stackCol)
    {
        if (!isSpecialCardDelay) return 0;
        float delayTime = 0;
        for (int i = 0; i < SlotsList_Result[stackCol].Length; i++)
        {
            if (SlotsList_Result[stackCol][i] == CardType.FreeSpin)
            {
                delayTime = 2f;
            }
        }
        return delayTime;
    }

    public void CompleteStack()
    {
        // Called once per card when it stops moving; after totalCardsCount calls the spin moves on
        // through IAllCardStop or AllCardStop.
        _completeNumber++;
        if (_completeNumber >= totalCardsCount)
        {
            if (GetComponent<IAllCardStop>() != null)
            {
                GetComponent<IAllCardStop>().AllCardStop();
            }
            else
            {
                AllCardStop();
            }
        }
    }

    /// <summary>
    /// 每当S1--S6 6轴停止时，轴内的SW四轴广播调用
    /// </summary>
    public void AllCardStop()
    {
        // Resets the counter for the next spin and moves OnStop to OnProcessing after half a
        // second.
        Invoke("DelayNextState", 0.5f);
        _completeNumber = 0;
    }

    private void DelayNextState()
    {
        NextState();
    }

    /// <summary>
    /// 开始测试
    /// </summary>
    public void Test()
    {
        // Runs a payback simulation as a coroutine; isFinishTest blocks a second run and tells
        // JudgeReward not to call IGetFreeSpin while it runs.
        if (!isFinishTest)
        {
            Debug.Log("稍等...");
            return;
        }
        isFinishTest = false;
        _cardsTypeSetting = this.GetComponent<CardsTypeSetting>();
        _cardsMultipleSetting = this.GetComponent<CardsMultipleSetting>();
        // Clearing here and again inside InitStacks leaves the common strip rebuilt once from
        // current counts.
        _cardsTypeSetting.Stack_Common.Clear();
        InitStacks();
        StartCoroutine(SpinTest((int)this.Test_Level));
    }

    /// <summary>
    /// 模拟一次转动
    /// </summary>
    /// <returns>Rate.</returns>
    private int Simulation(ref int time)
    {
        // Scores one simulated spin without charging coins, payback control or animation, and
        // returns its total multiplier; free spins won are added to `time` so the caller runs
        // extra spins.
        WinResultList.Clear();
        DisorderArrays(SlotsList_Original);
        SlotsList_Result = SpinResult(SlotsList_Original);
        SlotsList_Result = SetSpecialCard(SlotsList_Result);
        // JudgeReward adds won free spins to the machine; here they are counted in `time` instead.
        int freeSpinTime = FreeSpinTime;
        WinResultList = JudgeReward(SlotsList_Result);
        FreeSpinTime = freeSpinTime;

        int betRate = 0;
        foreach (SpinWinLine i in WinResultList)
        {
            if (i.WinType == CardType.FreeSpin)
            {
                time += i.FreeSpinTimes;
            }
            if (i.WinType == CardType.Bonus)
            {
                // A Bonus or Jackpot result sets betRate to its table value times the line count
                // and skips the multiplier addition for that entry.
                betRate = _cardsMultipleSetting.GetMultiple(CardType.Bonus)[0] * (int)RewardLinesNumber;
                continue;
            }
            if (i.WinType == CardType.Jackpot)
            {
                betRate = _cardsMultipleSetting.GetMultiple(CardType.Jackpot)[i.WinNum - 3] * (int)RewardLinesNumber;
                continue;
            }
            if (i.WinType == CardType.Scroll)
            {
                // Scroll results are counted for SpinTest and still add their own multiplier
                // below.
                _scrollTime++;
            }
            betRate += i.WinMultiple;
        }
        return betRate;
    }

    /// <summary>
    /// 测试返还率
    /// </summary>
    /// <param name="time">Time(x25).</param>
    private IEnumerator SpinTest(int time)
    {
        Debug.Log("正在测试返还率...");
        int _back = 0;//回报总额
        int _reward = 0;
        List<int> _backsList = new List<int>();
        // spinsToRun grows when free spins are won, so extra spins run at no cost, while averages
        // divide by the original `time`.
        int spinsToRun = time;
        // One simulated spin per frame keeps the game responsive during long runs.
        for (int i = 0; i < spinsToRun; i++)
        {
            int spinReturn = Simulation(ref spinsToRun);
            if (spinReturn > 0)
                _reward++;
            _back += spinReturn;
            _backsList.Add(spinReturn);
            yield return new WaitForEndOfFrame();
        }

        //回报没算上scrollTime可以直接加在total上
        float _totalBack = _back + _scrollTime * 0.6f;
        _scrollTime = 0;
        List<float> _dispersionsList = new List<float>();
        float _average = _totalBack / time;
        float _dispersion = 0;
        foreach (int i in _backsList)
        {
            _dispersionsList.Add((float)Math.Pow(i - _average, 2));
        }
        foreach (float i in _dispersionsList)
        {
            _dispersion += i;
        }
        // Sample standard deviation of the per-spin returns, dividing by time minus one; the
        // returns of bonus free spins are included in the list while the mean uses the original
        // time.
        _dispersion = 1.0f / (time - 1.0f) * _dispersion;
        _dispersion = (float)Math.Sqrt(_dispersion);
        Debug.Log("标准差为：" + _dispersion.ToString("N2"));
        Debug.Log("中奖率为：" + (_reward * 100f / time).ToString("N2") + "%");
        // Each spin stakes one unit per line, so payback is the total return over time times
        // lines: 1000 spins, 25 lines and a total of 23000 give 92%.
        float _payback = _totalBack * 100f / (time * (int)RewardLinesNumber);
        isFinishTest = true;
        Debug.Log("返还率为：" + _payback.ToString("N2") + "%");
    }

    //Bet加
    public void AddBetValue()
    {
        // At the top bet the index does not move; SetButtonMaxLeast is only given the codes 1 and
        // 4.
        if (BetIndex >= BetList.Count - 1)//价格不能高于玩家能承受购买力,限制index,也防止优化后可能溢出
        {
            UIBottom.SetButtonMaxLeast(1);
            UIBottom.SetButtonMaxLeast(4);
        }
        else
        {
            UIBottom.SetButtonMaxLeast(4);
            BetIndex++;
            SetBetValue(BetIndex);
            // The modulo cycles the sound through 24 clips, so index 25 plays clip 1.
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/bet" + BetIndex % 24);
        }
    }

    //Bet减
    public void ReduceBetValue()
    {
        // At index 0 the bet stays unchanged and only the button codes 2 and 3 are sent.
        if (BetIndex <= 0)//价格不能为负,限制index
        {
            UIBottom.SetButtonMaxLeast(2);
            UIBottom.SetButtonMaxLeast(3);
        }
        else
        {
            UIBottom.SetButtonMaxLeast(2);
            BetIndex--;
            SetBetValue(BetIndex);
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/bet" + BetIndex % 24);
        }
    }

    void Logger(string str)
    {
        if (IsLog)
        {
            // Logging is off unless IsLog is set in the Inspector.
            Debug.Log("MachineController -> " + str);
        }

    }
    #endregion


    #region 触发
    public event VoidDelegate Dele_MachineInit;
    public event VoidDelegate Dele_Processing;
    public event VoidDelegate Dele_Idle;
    public event VoidDelegate Dele_OnSpinInit;
    public event VoidDelegate Dele_OnSpinStart;   //——SlotMachine.cs

    public event VoidDelegate<int> Dele_UpdateBetValue;
    #endregion

    #region 消息处理
    /// <summary>
    /// Called from Awake after UILuckyCardPanel.instance is set; ExtraBonus.instance must already
    /// exist, or the subscriptions throw.
    /// </summary>
    private void EventHandle()
    {
        Dele_OnSpinStart += UITop.SetExpView;
        DataManager.Instance().Dele_PlayerLevelUp += this.OnPlayerLevelUp;
        Dele_Processing += UILuckyCardPanel.instance.OnProcessing;
        Dele_OnSpinStart += UILuckyCardPanel.instance.OnSpinStart;

        Dele_MachineInit += ExtraBonus.instance.OnMachineInit;
        Dele_OnSpinStart += ExtraBonus.instance.AroundStart;
    }

    private void OnPlayerLevelUp()
    {
        // A level-up raised inside InsertCoins is deferred to the end of the spin; any other
        // level-up rebuilds the bet list at once.
        if (isInsertCoins)
            isLevelUp = true;
        else
            UpdateBetValue();
    }

    private void OnDestroy()
    {
        // DataManager may be gone when the scene unloads, and then the unsubscriptions are
        // skipped.
        if (DataManager.Instance() == null)
        {
            return;
        }
        Dele_Processing -= UITop.SetExpView;
        // DataManager keeps its level-up list after this controller is destroyed, so removing the
        // handler stops it from calling into a destroyed object.
        DataManager.Instance().Dele_PlayerLevelUp -= this.OnPlayerLevelUp;
        Dele_Processing -= UILuckyCardPanel.instance.OnProcessing;
        Dele_OnSpinStart -= UILuckyCardPanel.instance.OnSpinStart;
    }


    #endregion
    /// <summary>
    /// Set in Awake; the most recently awakened machine.
    /// </summary>
    public static MachineController curMachine = null;
}
