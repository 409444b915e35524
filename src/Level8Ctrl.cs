/*
 * Collects an egg each time a spin outside the bonus would award free spins, and at five eggs
 * starts a bonus run of free spins. GetFreeSpin either extends an active run or flags an egg.
 * AllCardStop then fades in the next egg, or clears the eggs once the run is over, and on every
 * path it ends with the machine's AllCardStop. SaveBet on spin init and SetBet on spin start write
 * the bet index recorded at init back to the machine, which undoes any bet change made in between.
 * SetResult removes FreeSpin symbols more often as eggs pile up.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level8Ctrl : MonoBehaviour, IGetFreeSpin, IAllCardStop, ISetResult
{
    public List<Image> listImgEgg;
    public List<GameObject> listEggFull;
    private int curEgg;
    public GameObject betMask;
    private int curBetId;
    private void Start()
    {
        eggTipPanel.SetActive(false);
        curBetId = MachineController.curMachine.BetIndex;
        betMask.SetActive(false);
        for (int i = 0; i < listImgEgg.Count; i++)
        {
            listImgEgg[i].DOFade(0, 1);
            listEggFull[i].SetActive(false);
        }
        MachineController.curMachine.Dele_OnSpinInit += SaveBet;
        MachineController.curMachine.Dele_OnSpinStart += SetBet;
    }

    private void SetBet()
    {
        MachineController.curMachine.BetIndex = curBetId;
        MachineController.curMachine.BetCoinsNow = MachineController.curMachine.BetList[curBetId];
        MachineController.curMachine.UIBottom.BetCoinsText.text = MachineController.curMachine.BetCoinsNow.ToValue();
    }
    private void SaveBet()
    {
        curBetId = MachineController.curMachine.BetIndex;
    }
    private void AddEgg()
    {
        betMask.SetActive(true);
        // curEgg is read again inside the callback after the one-second fade, and it only advances
        // there.
        listImgEgg[curEgg].DOFade(1, 1).OnComplete(() =>
        {
            listEggFull[curEgg].SetActive(true);
            curEgg++;
            // Reaching the fifth egg starts the bonus run.
            if (curEgg == 5)
            {
                StartEggBonus();
            }
            MachineController.curMachine.AllCardStop();
        });
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/egg");
    }

    private void StartEggBonus()
    {
        // Sets the count to 100 outright rather than adding to it.
        MachineController.curMachine.FreeSpinTime = 100;
    }

    private void Update()
    {

    }

    public void GetFreeSpin()
    {
        // The bonus lasts while five eggs are held, its last spin too (free spins already 0).
        if (MachineController.curMachine.FreeSpinTime > 0 || curEgg == 5)
        {
            // While the run lasts, a free-spin award adds a single spin instead of an egg.
            MachineController.curMachine.FreeSpinTime++;
        }
        else
        {
            // The flag is consumed by the next AllCardStop.
            isNeedAddEgg = true;
        }
    }

    private bool isNeedAddEgg;
    public void AllCardStop()
    {
        if (isNeedAddEgg)
        {
            AddEgg();
            isNeedAddEgg = false;
        }
        else
        {
            // Five eggs with no free spins left means the run has ended, so the eggs fade out and
            // the bet mask is hidden.
            if (curEgg == 5 && MachineController.curMachine.FreeSpinTime == 0)
            {
                curEgg = 0;
                betMask.SetActive(false);
                for (int i = 0; i < listImgEgg.Count; i++)
                {
                    listImgEgg[i].DOFade(0, 1);
                    listEggFull[i].SetActive(false);
                }
            }
            MachineController.curMachine.AllCardStop();
        }
    }

    public void SetResult()
    {
        for (int i = 0; i < MachineController.curMachine.SlotsList_Result.Count; i++)
        {
            for (int j = 0; j < MachineController.curMachine.SlotsList_Result[i].Length; j++)
            {
                // The chance per position is curEgg × 16 percent: 0% with no eggs, 64% with four,
                // 80% with five. Because of the return, at most one FreeSpin symbol is replaced
                // per call.
                if (Random.Range(0, 100) < (curEgg * 16))
                {
                    if (MachineController.curMachine.SlotsList_Result[i][j] == CardType.FreeSpin)
                    {
                        MachineController.curMachine.SlotsList_Result[i][j] = CardType.Type_A;
                        return;
                    }
                }
            }
        }
    }

    public GameObject eggTipPanel;
    public void ShowEggTip(bool isTrue)
    {
        eggTipPanel.SetActive(isTrue);
    }
}
