/*
 * Turns each reel whose stopped result holds a wild into a whole-reel wild, then hands control
 * back to the machine. When all cards stop, each reel that has an overlay is checked. A hit shows
 * and animates that overlay and overwrites the reel's whole result column with Wild. If any reel
 * changed, a coroutine waits two seconds and re-judges the win lines and win amount from the
 * altered result before calling the machine's own AllCardStop. The overlays are hidden again at
 * Start and at every spin start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level5Ctrl : MonoBehaviour, IAllCardStop
{
    public List<Transform> listLongWild = new List<Transform>();
    public void AllCardStop()
    {
        bool isNeedWait = false;
        // The loop is bounded by the machine's reel count, so listLongWild needs at least that
        // many entries; a null entry skips its reel.
        for (int i = 0; i < MachineController.curMachine.AllCardsList.Count; i++)
        {
            if (listLongWild[i] != null)
            {
                // The OR keeps the flag set, so a single expanded reel is enough to force the wait
                // and the re-judge.
                isNeedWait |= CheckWild(i);
            }
        }
        // Started by name, so the coroutine is looked up through the string "DelayGoNextState".
        StartCoroutine("DelayGoNextState", isNeedWait);
    }

    IEnumerator DelayGoNextState(bool isNeedWait)
    {
        if (isNeedWait)
        {
            yield return new WaitForSeconds(2);

            MachineController.curMachine.WinResultList = MachineController.curMachine.JudgeReward(MachineController.curMachine.SlotsList_Result, false);
            MachineController.curMachine.WinCoinsNow = MachineController.curMachine.GetWinCoins();

            MachineController.curMachine.LineController.SetLines();
        }
        MachineController.curMachine.AllCardStop();
    }

    private bool CheckWild(int index)
    {
        bool foundWild = false;
        for (int j = 0; j < MachineController.curMachine.SlotsList_Result[index].Length; j++)
        {
            if (MachineController.curMachine.SlotsList_Result[index][j] == CardType.Wild)
            {
                listLongWild[index].gameObject.SetActive(true);

                AnimTool.instance.WildRotate(listLongWild[index]);

                // The first Wild found fills the whole column, and the break stops scanning the
                // rest of that reel.
                for (int k = 0; k < MachineController.curMachine.SlotsList_Result[index].Length; k++)
                {
                    MachineController.curMachine.SlotsList_Result[index][k] = CardType.Wild;
                }
                foundWild = true;
                break;
            }
        }
        return foundWild;
    }

    private void Start()
    {
        MachineController.curMachine.Dele_OnSpinStart += OnSpinStart;
        CloseWild();
    }

    private void OnSpinStart()
    {
        CloseWild();
    }

    private void CloseWild()
    {
        for (int i = 0; i < listLongWild.Count; i++)
        {
            if (listLongWild[i] != null)
            {
                listLongWild[i].gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {

    }
}
