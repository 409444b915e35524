/*
 * Keeps the bottom bar's win, bet and free-spin displays in step with the current
 * MachineController. Start caches the machine, wires the bet buttons to its bet methods, draws the
 * initial values and subscribes to four of its delegates: spin start, win animation, bet update
 * and processing. OnDestroy removes the same four handlers. The class also lets callers lock the
 * bet buttons or hide either one at its limit, and it speeds up game time while free spins remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBottomController : MonoBehaviour
{
    private MachineController MC;
    public Text WinCoinsText;
    public Text BetCoinsText;             //下注额度的值

    public Text FreeSpinView;  //免费次数
    public GameObject ImagE;
    public Button AddBet;                 //下注加
    public Button ReduceBet;              //下注减

    // Use this for initialization
    private void Start()
    {

        ImagE.SetActive(false);
        //获取当前选中的机器
        MC = MachineController.curMachine;

        // The listeners are bound to whichever machine is current at Start.
        AddBet.onClick.AddListener(MachineController.curMachine.AddBetValue);
        ReduceBet.onClick.AddListener(MachineController.curMachine.ReduceBetValue);

        SetWinCoins();
        ShowBetValue(MC.BetCoinsNow);
        ShowFreeSpinTime();

        //订阅相关事件
        MC.Dele_OnSpinStart += ResetWinCoinText;
        //win的钱
        MC.Dele_OnSpinWinAnim += SetWinCoins;
        //下注额度的修改
        MC.Dele_UpdateBetValue += ShowBetValue;
        MC.Dele_Processing += ShowFreeSpinTime;
    }

    //玩家点击开始Spin时会调用
    private void ResetWinCoinText()
    {
        WinCoinsText.text = "0";
    }

    private void SetWinCoins()
    {
        // N0 formats with group separators and no decimals in the current culture, for example
        // 12345 as 12,345.
        WinCoinsText.text = MC.WinCoinsNow.ToString("N0");
    }

    //修改下注额度的值会调用
    private void ShowBetValue(int bet)
    {
        //修改下注资金的显示
        //切换到文本显示
        BetCoinsText.text = MyExtension.ToValue(bet);

    }

    //Lock 下注UI设置不能选择
    public void SetButtonActive(bool act)
    {
        // Toggling enabled leaves the buttons visible but stops them reacting to clicks.
        if (act)
        {
            AddBet.enabled = true;
            ReduceBet.enabled = true;
        }
        else
        {
            AddBet.enabled = false;
            ReduceBet.enabled = false;
        }
    }

    /// <summary>
    /// Codes: 1 hides add, 2 shows add, 3 hides reduce and 4 shows reduce; any other value does
    /// nothing.
    /// </summary>
    public void SetButtonMaxLeast(int number)
    {
        //添加币值到最大值，隐藏增加币值
        if (number == 1)
        {
            AddBet.enabled = false;
            AddBet.gameObject.SetActive(false);
        }
        //显示增加币值
        if (number == 2)
        {
            AddBet.enabled = true;
            AddBet.gameObject.SetActive(true);
        }
        //减少币值到最小值，隐藏减少币值
        if (number == 3)
        {
            ReduceBet.enabled = false;
            ReduceBet.gameObject.SetActive(false);
        }
        //显示减少币值
        if (number == 4)
        {
            ReduceBet.enabled = true;
            ReduceBet.gameObject.SetActive(true);
        }

    }


    private void ShowFreeSpinTime()
    {
        //获取剩余免费次数，显示为0的时候隐藏免费次数显示
        if (MC.FreeSpinTime == 0)
        {
            FreeSpinView.text = string.Empty;
        }
        else
        {
            FreeSpinView.text = MC.FreeSpinTime.ToString();
        }

        // Empty text means no free spins are left, which restores normal time; otherwise time runs
        // 1.5 times faster.
        if (FreeSpinView.text == string.Empty)
        {
            ImagE.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            ImagE.SetActive(true);
            Time.timeScale = 1.5f;
        }
    }

    private void OnDestroy()
    {
        MC.Dele_OnSpinStart -= ResetWinCoinText;
        MC.Dele_OnSpinWinAnim -= SetWinCoins;
        MC.Dele_UpdateBetValue -= ShowBetValue;
        MC.Dele_Processing -= ShowFreeSpinTime;
    }

}
