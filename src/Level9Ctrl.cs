/*
 * Runs a cascading spin. Cards drop out and back in with new faces, and each win blows up its
 * winning cards, replaces them with random symbols and re-judges the grid, with every payout added
 * to the running winCoin total. SetSpinStartAnim destroys the previous explosions and drives the
 * drop, and the landing of the last card calls AllCardStop. In AllCardStop, a regrow callback that
 * finds the machine in OnStop re-judges the result and advances the state. Result position [2][1]
 * is forced to Wild in SetResult and again before each re-judge.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Level9Ctrl : MonoBehaviour, ISetSpinStartAnim, ISetResult
{
    public long winCoin;
    public Transform transMachineFrame;
    public ParticleSystem psTree;
    public GameObject BoomObj;
    List<GameObject> listPsBoom = new List<GameObject>();
    public void SetSpinStartAnim()
    {
        winCoin = 0;
        for (int i = 0; i < listPsBoom.Count; i++)
        {
            Destroy(listPsBoom[i]);
        }
        // The state is advanced before the drop animation starts.
        MachineController.curMachine.NextState();
        for (int i = 0; i < MachineController.curMachine.AllCardsList.Count; i++)
        {
            for (int j = 0; j < MachineController.curMachine.AllCardsList[i].Count; j++)
            {
                RectTransform transCard = MachineController.curMachine.AllCardsList[i][j].GetComponent<RectTransform>();
                // A per-iteration copy, so the drop-in callback keeps this reel's delay.
                int reel = i;
                // Cards drop below the frame to Y = -375 - 125 × sibling index, with reels
                // staggered 0.1 s apart; for example, sibling 1 on reel 2 goes to -500 after 0.2
                // s.
                transCard.DOAnchorPosY(-375 - transCard.GetSiblingIndex() * 125, 0.8f).SetDelay(i * 0.1f).OnComplete(() =>
                {
                    transCard.GetComponent<CardScript>().SetRealCardImage();
                    // Cards re-enter from Y 125 and land at 125 - 125 × sibling index, so sibling
                    // 1 ends at 0.
                    transCard.anchoredPosition = new Vector2(0, 125);
                    transCard.DOAnchorPosY(125 - transCard.GetSiblingIndex() * 125, 0.8f).SetDelay(reel * 0.1f).OnComplete(() =>
                    {
                        // The target is the last card of the last reel, indexed with reel 0's card
                        // count; its landing calls AllCardStop.
                        if (transCard.gameObject == MachineController.curMachine.AllCardsList[MachineController.curMachine.AllCardsList.Count - 1][MachineController.curMachine.AllCardsList[0].Count - 1])
                        {
                            AllCardStop();
                        }
                    });
                });
            }
        }
        // This runs right away, before any of the tweens above has finished.
        MachineController.curMachine.AllCardsList[2][2].GetComponent<CardScript>().TypeOfCard = MachineController.curMachine.RandomCardType(false);
    }

    public void AllCardStop()
    {
        MachineController.curMachine.NextState();
        if (MachineController.curMachine.WinCoinsNow > 0)
        {
            MachineController.curMachine.waController.ShowTextAnim();
            // winCoin builds up across cascades, while the balance and totalWin are credited with
            // each payout here.
            winCoin += MachineController.curMachine.WinCoinsNow;
            DataManager.Instance().TotalCoins += MachineController.curMachine.WinCoinsNow;
            MachineController.totalWin += MachineController.curMachine.WinCoinsNow;
            MachineController.curMachine.UIBottom.WinCoinsText.text = winCoin.ToString("n0");
            Invoke("OnWinCoin", 0.5f);
            for (int i = 0; i < MachineController.curMachine.WinResultList.Count; i++)
            {
                for (int j = 0; j < MachineController.curMachine.WinResultList[i].listWinCard.Count; j++)
                {
                    Transform transCurCard = MachineController.curMachine.WinResultList[i].listWinCard[j];

                    GameObject go = Instantiate(BoomObj);
                    Vector3 scale = BoomObj.transform.localScale;
                    // Setting the parent keeps the world pose, which changes localScale, so the
                    // prefab's local scale is applied again afterwards.
                    go.transform.parent = MachineController.curMachine.transform.parent;
                    go.transform.localScale = scale;
                    go.transform.position = transCurCard.transform.position;
                    // Tracked so the next spin start destroys these explosions.
                    listPsBoom.Add(go);
                    // Each winning card shrinks over half a second after a half-second delay, gets
                    // a new symbol, then grows back.
                    transCurCard.DOScale(0, 0.5f).SetDelay(0.5f).OnComplete(() =>
                    {
                        CardScript c = transCurCard.GetComponent<CardScript>();
                        ChangeCard(c);
                        transCurCard.DOScale(1, 0.5f).OnComplete(() =>
                        {
                            // Only a callback that finds the machine still in OnStop re-judges and
                            // advances it.
                            if (MachineController.curMachine.StateOfSpin == SpinStates.OnStop)
                            {
                                MachineController.curMachine.SlotsList_Result[2][1] = CardType.Wild;
                                MachineController.curMachine.WinResultList = MachineController.curMachine.JudgeReward(MachineController.curMachine.SlotsList_Result, false);
                                MachineController.curMachine.WinCoinsNow = MachineController.curMachine.GetWinCoins();

                                MachineController.curMachine.LineController.SetLines();
                                winCoin += MachineController.curMachine.WinCoinsNow;
                                MachineController.curMachine.NextState();
                            }
                        });
                    });
                }
            }
        }
        else
        {
            MachineController.curMachine.NextState();
        }
    }

    private void OnWinCoin()
    {
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/monkey");
        MachineController.curMachine.transform.DOShakePosition(0.5f, 5, 10, 90, false, true);
        transMachineFrame.DOShakePosition(0.5f, 5, 10, 90, false, true);

        psTree.Play();
    }

    private void ChangeCard(CardScript card)
    {
        card.TypeOfCard = MachineController.curMachine.RandomCardType(true);
        card.SetRealCardImage();
        // The row comes from the parent StackScript and the column is the sibling index minus 1,
        // so sibling 2 writes column 1.
        MachineController.curMachine.SlotsList_Result[card.GetComponentInParent<StackScript>().RowIndex][card.transform.GetSiblingIndex() - 1] = card.TypeOfCard;
    }

    public void SetResult()
    {
        MachineController.curMachine.SlotsList_Result[2][1] = CardType.Wild;
    }

    private void Start()
    {
        MachineController.curMachine.Dele_OnSpinWinAnim += SetWinCoin;
    }
    private void SetWinCoin()
    {
        // Writes the running cascade total 0.1 s after the win-animation event, replacing whatever
        // the label shows at that moment.
        Invoke("DelaySetWinCoin", 0.1f);
    }
    private void DelaySetWinCoin()
    {
        MachineController.curMachine.UIBottom.WinCoinsText.text = winCoin.ToString("n0");
    }
}
