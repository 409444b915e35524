/*
 * Tracks paid spins on a progress bar and, once twenty have been counted, multiplies the win of
 * the next five paid spins by four. Start hooks three machine events that share spinCount: spin
 * init records whether the spin is free, spin start advances the counter and applies the
 * multiplier, and idle resets the bar once the boosted spins are used up.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level4Ctrl : MonoBehaviour
{
    const int FULL_NEED_COUNT = 20;//需要spin次数满了，才能叠加筹码
    const int BET_STAY_TIME = 5;//筹码停留时间
    const int SLIDER_FULL_BET = 4;//满后的筹码值

    public Image imgFill;
    public Text txtRate;
    public ParticleSystem psSliderFill;
    private int spinCount;
    private bool isFreeSpin;
    private void Start()
    {
        MachineController.curMachine.Dele_Idle += OnSpinEnd;
        MachineController.curMachine.Dele_OnSpinInit += OnSpinInit;
        MachineController.curMachine.Dele_OnSpinStart += OnSpinStart;
        imgFill.fillAmount = 0;
    }

    private void OnSpinInit()
    {
        // Read before the machine takes off this free spin or adds the ones this spin wins.
        isFreeSpin = MachineController.curMachine.FreeSpinTime > 0;
    }

    private void OnSpinStart()
    {
        // Counting starts only at the highest bet index; once the bar is full, every paid spin
        // counts whatever the bet.
        if (MachineController.curMachine.BetIndex == (MachineController.curMachine.BetList.Count - 1) || spinCount >= FULL_NEED_COUNT)
        {
            if (!isFreeSpin)
            {
                spinCount++;
                // Example: counted spins 21 through 25 fall in this range, so each of those five
                // wins is quadrupled and the bar is left as it is.
                if (spinCount > FULL_NEED_COUNT && spinCount <= (BET_STAY_TIME + FULL_NEED_COUNT))
                {
                    MachineController.curMachine.WinCoinsNow *= SLIDER_FULL_BET;
                    return;
                }
                else if (spinCount > (BET_STAY_TIME + FULL_NEED_COUNT))
                {
                    return;
                }
                txtRate.text = spinCount + "/" + FULL_NEED_COUNT;
                imgFill.DOFillAmount((float)spinCount / FULL_NEED_COUNT, 1f);
                // The fill particle starts when the twentieth counted spin completes the bar.
                if (spinCount == FULL_NEED_COUNT)
                {
                    psSliderFill.Play();
                }
            }
        }
    }
    private void OnSpinEnd()
    {
        // After the 25th counted spin reaches idle, the counter, label and bar go back to zero and
        // the particle stops.
        if (spinCount >= (BET_STAY_TIME + FULL_NEED_COUNT))
        {
            spinCount = 0;
            txtRate.text = 0 + "/" + FULL_NEED_COUNT;
            imgFill.DOFillAmount(0, 1f);
            psSliderFill.Stop();
        }
    }

    private void Update()
    {

    }
}
