/*
 * Shows three jackpot amounts on UI Text fields and decides which one a finished spin pays. Awake
 * publishes the instance through curJackpotCtrl. Start then subscribes to MachineController's
 * bet-update event so every bet change recomputes the three pools, and OnDestroy removes that
 * handler. GetJackpot reads the machine's WinResultList to pick a pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class JackpotController : MonoBehaviour
{
    public Text Minor;
    public Text Major;
    public Text Super;

    private long _minorValue;
    public long MinorValue
    {
        get
        {
            return _minorValue;
        }

        set
        {
            _minorValue = value;
            // Setting the value also refreshes the label using N0 formatting: group separators and
            // no decimals.
            Minor.text = _minorValue.ToString("N0");
        }
    }
    private long _majorValue;
    public long MajorValue
    {
        get
        {
            return _majorValue;
        }

        set
        {
            _majorValue = value;
            Major.text = _majorValue.ToString("N0");
        }
    }
    private long _superValue;
    public long SuperValue
    {
        get
        {
            return _superValue;
        }

        set
        {
            _superValue = value;
            Super.text = _superValue.ToString("N0");
        }
    }

    private int BetMultiple_Minor = 10;
    private int BetMultiple_Major = 20;
    private int BetMultiple_Super = 40;



    private MachineController MC;

    public static JackpotController curJackpotCtrl;

    private void Awake()
    {
        curJackpotCtrl = this;
    }
    // Use this for initialization
    void Start()
    {
        // MachineController.curMachine must already be set when Start runs, or the subscription
        // below cannot happen.
        MC = MachineController.curMachine;
        MC.Dele_UpdateBetValue += SetJackpotValue; //每次更新下注时更新Jackpot的大奖池
    }

    private void SetJackpotValue(int bet)
    {
        // Each pool is the bet times a fixed factor: a bet of 50 gives 500, 1,000 and 2,000.
        MinorValue = bet * BetMultiple_Minor;
        MajorValue = bet * BetMultiple_Major;
        SuperValue = bet * BetMultiple_Super;
    }

    private void OnDestroy()
    {
        MC.Dele_UpdateBetValue -= SetJackpotValue;  //销毁时注销Jackpot的方法
    }

    /// <summary>
    /// 获得Jackpot返回赢得金额，未获得返回0
    /// </summary>
    /// <returns></returns>
    public long GetJackpot() //获得Jackpot返回赢得金额，未获得返回0
    {
        int jackpotCount = 0;
        foreach (SpinWinLine winLine in MC.WinResultList)
        {
            if (winLine.WinType == CardType.Jackpot)
            {
                // If several Jackpot results exist, the last one in the list sets the count.
                jackpotCount = winLine.WinNum;
            }
        }
        // Three symbols pay Minor, four Major, five or more Super; fewer than three, or no Jackpot
        // result, pays 0.
        if (jackpotCount == 3)
        {
            return MinorValue;
        }
        else if (jackpotCount == 4)
        {
            return MajorValue;
        }
        else if (jackpotCount >= 5)
        {
            return SuperValue;
        }
        return 0;
    }

}
