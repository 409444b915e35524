/*
 * Gamble panel offered after a winning spin with no free spins left. The spin's win is staked on
 * the current card's colour, which pays double, or its exact type, which pays four times; a miss
 * loses the stake. ShowPanel(true) moves the win from the balance into curCoin and deals random
 * types. Each guess locks input for a second, applies the multiplier and slides the row one slot
 * right. A miss ends the round and may offer, once per opening, a purchase that restores the stake
 * lost. OnSpinStart must run before the panel opens, since it sets mc and the slot positions.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILuckyCardPanel : MonoBehaviour
{
    private bool isPurchase;
    public Text TxtCurWin;
    public Button BtnLuckyCard;
    private MachineController mc;
    public List<Sprite> listSprCradType;
    public Dictionary<LuckyCardType, Sprite> DicType = new Dictionary<LuckyCardType, Sprite>();
    public enum LuckyCardType
    {
        hei,
        hong,
        ying,
        fang
    }
    public static UILuckyCardPanel instance;
    List<LuckyCard> luckyCards;
    public LuckyCard curLuckyCard;
    private void Awake()
    {
        instance = this;
    }

    Vector3[] luckyCardPos;
    long curCoin;
    long lastCoin;
    public GameObject extraLuckyPanel;
    public Text txtCurLuckyCoin;

    bool isCanControl = true;
    const int cardOffset = 190;
    const int minLuckyNeedCoin = 10000;

    private void Start()
    {
        luckyCards = new List<LuckyCard>(GetComponentsInChildren<LuckyCard>());
        // Filled once, mapping sprite i to enum value i; the sprite count also bounds the random
        // types dealt in ResetLuckyCard.
        if (DicType.Count == 0)
        {
            for (int i = 0; i < listSprCradType.Count; i++)
            {
                DicType.Add((LuckyCardType)i, listSprCradType[i]);
            }
        }

        gameObject.SetActive(false);
        extraLuckyPanel.SetActive(false);
        BtnLuckyCard.gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {

    }

    private void ResetLuckyCard()
    {
        isCanControl = true;
        isPurchase = false;
        curCoin = mc.WinCoinsNow;
        // The stake leaves the balance here and comes back only through OnBtnCollect.
        DataManager.Instance().TotalCoins -= curCoin;
        TxtCurWin.text = mc.WinCoinsNow.ToString("n0");
        for (int i = 0; i < luckyCards.Count; i++)
        {
            luckyCards[i].SetCardType((LuckyCardType)Random.Range(0, listSprCradType.Count));
            luckyCards[i].transform.localPosition = luckyCardPos[i];
        }
        // Each round starts on the entry at index 1, shown with imgBg active.
        curLuckyCard = luckyCards[1];
        curLuckyCard.SetLuckyCardDir(false);
    }
    public void NextLuckyCard()
    {
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnLucky");
        curLuckyCard.RollLuckyCard();
        // A zero-change rotation serves as a 0.01 s timer; the current index then steps down by
        // one, wrapping from 0 to the last card.
        transform.DORotate(Vector3.zero, 0.01f).OnComplete(() =>
        {
            int i = luckyCards.IndexOf(curLuckyCard) - 1;
            i = i < 0 ? luckyCards.Count - 1 : i;
            curLuckyCard = luckyCards[i];
            curLuckyCard.SetLuckyCardDir(false);
        });
        for (int i = 0; i < luckyCards.Count; i++)
        {
            // Every card shifts one slot, 190 units, to the right.
            luckyCards[i].transform.DOLocalMove(luckyCards[i].transform.localPosition + Vector3.right * cardOffset, 0.5f);
        }
        transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            for (int i = 0; i < luckyCards.Count; i++)
            {
                // After the slide, the card sitting in the extra end slot, within 10 units, jumps
                // back to slot 0, so the row keeps cycling.
                if (Vector3.Distance(luckyCards[i].transform.localPosition, luckyCardPos[luckyCardPos.Length - 1]) < 10)
                {
                    LuckyCard endCard = luckyCards[i];
                    endCard.transform.localPosition = luckyCardPos[0];
                    break;
                }
            }
        });
    }
    public void OnBtnRed()
    {
        if (!isCanControl)
        {
            return;
        }
        CantControl(1);
        // Red covers hong and fang, and a correct colour guess doubles the stake.
        if (curLuckyCard.cardType == LuckyCardType.hong || curLuckyCard.cardType == LuckyCardType.fang)
        {
            AddBetCoin(2);
        }
        else
        {
            AddBetCoin(0);
        }
        NextLuckyCard();
    }
    public void OnBtnBlack()
    {
        if (!isCanControl)
        {
            return;
        }
        CantControl(1);
        if (curLuckyCard.cardType == LuckyCardType.hei || curLuckyCard.cardType == LuckyCardType.ying)
        {
            AddBetCoin(2);
        }
        else
        {
            AddBetCoin(0);
        }
        NextLuckyCard();
    }
    public void OnBtnHei()
    {
        if (!isCanControl)
        {
            return;
        }
        CantControl(1);
        // A correct exact-type guess multiplies the stake by four.
        if (curLuckyCard.cardType == LuckyCardType.hei)
        {
            AddBetCoin(4);
        }
        else
        {
            AddBetCoin(0);
        }
        NextLuckyCard();
    }
    public void OnBtnHong()
    {
        if (!isCanControl)
        {
            return;
        }
        CantControl(1);
        if (curLuckyCard.cardType == LuckyCardType.hong)
        {
            AddBetCoin(4);
        }
        else
        {
            AddBetCoin(0);
        }
        NextLuckyCard();
    }
    public void OnBtnYing()
    {
        if (!isCanControl)
        {
            return;
        }
        CantControl(1);
        if (curLuckyCard.cardType == LuckyCardType.ying)
        {
            AddBetCoin(4);
        }
        else
        {
            AddBetCoin(0);
        }
        NextLuckyCard();
    }
    public void OnBtnFang()
    {
        if (!isCanControl)
        {
            return;
        }
        CantControl(1);
        if (curLuckyCard.cardType == LuckyCardType.fang)
        {
            AddBetCoin(4);
        }
        else
        {
            AddBetCoin(0);
        }
        NextLuckyCard();
    }

    private void AddBetCoin(int multiple)
    {
        if (multiple == 0)
        {
            // On a miss the pre-loss stake is kept, the pending unlock is cancelled so input stays
            // off, and after 1.5 s the panel either closes or offers the purchase.
            lastCoin = curCoin;
            CancelInvoke();
            isCanControl = false;
            transform.DORotate(Vector3.zero, 1.5f).OnComplete(() =>
            {
                // The offer appears at most once per opening and only when the spin's win is at
                // least 10,000; a win of 8,000 closes the panel.
                if (isPurchase || mc.WinCoinsNow < minLuckyNeedCoin)
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowExtraLuckyPanel(true);
                    isPurchase = true;
                }
            });
        }

        // A miss zeroes the stake, while a colour hit turns 5,000 into 10,000.
        curCoin *= multiple;
        transform.DORotate(Vector3.zero, 0.3f).OnComplete(() =>
        {
            Tools.Instance().ChangeValue(TxtCurWin, curCoin);
        });
    }

    public void OnBtnCollect()
    {
        // Pays out the whole running stake; after a miss curCoin is zero and nothing is added.
        if (curCoin > 0)
        {
            DataManager.Instance().TotalCoins += curCoin;
            curCoin = 0;
        }

        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnCollect");

        ShowPanel(false);
    }

    private void CantControl(float time)
    {
        isCanControl = false;
        // LockControl, invoked after the delay, turns input back on.
        Invoke("LockControl", time);
    }
    private void LockControl()
    {
        isCanControl = true;
    }

    public void ShowPanel(bool isTrue)
    {
        if (isTrue)
        {
            AnimTool.instance.ShowMask(true, transform);
            AnimTool.instance.MoveOpen(gameObject, Vector3.right * 3000f, Vector3.zero, Ease.Flash);
            BtnLuckyCard.gameObject.SetActive(false);
            ResetLuckyCard();
            extraLuckyPanel.SetActive(false);
        }
        else
        {
            AnimTool.instance.ScaleClose(gameObject);
        }
    }

    public void OnProcessing()
    {
        // The button appears only after a win with no free spins left.
        if (mc.WinCoinsNow > 0 && mc.FreeSpinTime < 1)
        {
            BtnLuckyCard.gameObject.SetActive(true);
        }
    }

    //老虎机开始转动时
    public void OnSpinStart()
    {
        if (mc == null)
        {
            mc = MachineController.curMachine;
            // Builds one slot more than there are cards at x = -570 + 190 × i; with three cards
            // the slots are -570, -380, -190 and 0.
            luckyCardPos = new Vector3[luckyCards.Count + 1];
            for (int i = 0; i < luckyCardPos.Length; i++)
            {
                luckyCardPos[i] = Vector3.left * cardOffset * 3 + Vector3.right * i * cardOffset; ;
            }
        }
        if (BtnLuckyCard.gameObject.activeSelf == true)
        {
            BtnLuckyCard.gameObject.SetActive(false);
        }
    }

    private void ShowExtraLuckyPanel(bool isTrue)
    {
        if (isTrue)
        {
            AnimTool.instance.ScaleOpen(extraLuckyPanel, 0f);
            InitExtraLuckyPanel();
        }
        else
        {
            AnimTool.instance.ScaleClose(extraLuckyPanel);
        }
    }

    void InitExtraLuckyPanel()
    {
        txtCurLuckyCoin.text = lastCoin.ToString("n0");
    }

    public void OnBtnExtraLucky()
    {
        UnityIAPManager.Instance().BuyProducts(ProductId.mb_luckycard_1p9);
    }

    public void OnBtnCancel()
    {
        ShowExtraLuckyPanel(false);
        ShowPanel(false);
    }

    public void OnPurchaseSucceed()
    {
        // Puts the pre-loss stake back and re-enables input so the gamble can go on; the balance
        // changes only on collect.
        isCanControl = true;
        ShowExtraLuckyPanel(false);
        curCoin = lastCoin;
        Tools.Instance().ChangeValue(TxtCurWin, curCoin);
    }
}
