/*
 * Runs the quick bonus chest pick. Awake takes the current machine and wires the six chest buttons
 * once. Each OnEnable reshuffles the multiples and fills in the hidden reward labels. One click
 * pays that chest, reveals every label, shakes them together, and then calls
 * BonusController.CloseAll to return control.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Six chests paying 1 to 6 x bet x Multiple, dealt to the chests in a new order each time the
/// panel opens; with a bet of 100 the payouts run from 100 to 600.
/// </summary>
public class QuickBonuScript : MonoBehaviour
{
    private Button[] Chests;
    private Text[] Rewards;
    private Image[] Images;
    public BonusController BC;
    private MachineController MC;
    public Button Chest00, Chest01, Chest02, Chest03, Chest04, Chest05;
    public Text Reward00, Reward01, Reward02, Reward03, Reward04, Reward05;
    public Image iamg00, iamg01, iamg02, iamg03, iamg04, iamg05;
    /// <summary>
    /// Scales every payout; it stays 1 here.
    /// </summary>
    private int Multiple = 1;
    // Orders[i] + 1 is the multiple dealt to chest i.
    private int[] Orders = { 0, 1, 2, 3, 4, 5 };

    private void Awake()
    {
        MC = MachineController.curMachine;
        InitChests();
    }
    private void OnEnable()
    {
        SetChests();
    }
    #region 奖励宝箱
    void Start()
    {

    }



    private void InitChests()
    {
        Chests = new Button[] { Chest00, Chest01, Chest02, Chest03, Chest04, Chest05 };
        Rewards = new Text[] { Reward00, Reward01, Reward02, Reward03, Reward04, Reward05 };
        Images = new Image[] { iamg00, iamg01, iamg02, iamg03, iamg04, iamg05 };
        for (int i = 0; i < Chests.Length; i++)
        {
            Transform chest = Chests[i].transform;
            // A copy for each pass, because the lambda would otherwise share the loop variable i
            // and read 6. The lambda reads Orders[p] at click time, so it always uses the latest
            // shuffle.
            int p = i;
            Chests[i].onClick.AddListener(delegate () { GetReward(Orders[p], chest); });
        }
    }

    private void SetChests()
    {
        foreach (var item in Images)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in Chests)
        {
            item.gameObject.SetActive(true);
        }
        foreach (var item in Rewards)
        {
            item.rectTransform.localScale = Vector3.one;
            item.gameObject.SetActive(false);
        }
        // Sort reorders Orders in step with the random keys, giving a fresh permutation of 0 to 5
        // every time.
        System.Random rnd = new System.Random();
        byte[] keys = new byte[6];
        rnd.NextBytes(keys);
        // Deals the multiples to the chests; each chest's reward text shows what it pays.
        Array.Sort(keys, Orders);

        for (int i = 0; i < Chests.Length; i++)
        {
            // For example, with a bet of 50, a chest holding order 3 pays (3+1) × 50 × 1 = 200.
            Rewards[i].text = ((Orders[i] + 1) * MC.BetCoinsNow * Multiple).ToValue();
        }
    }

    private void GetReward(int index, Transform transChest)
    {
        // index is the chest's order value, so the payout is (index+1) × bet × Multiple, matching
        // its label.
        int thisReward = (index + 1) * MC.BetCoinsNow * Multiple;
        DataManager.Instance().TotalCoins += thisReward;
        MachineController.totalWin += thisReward;
        // The same amount goes to coins, the static total win and the machine's current win.
        MC.WinCoinsNow += (index + 1) * MC.BetCoinsNow * Multiple;

        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnFastBonus", false);
        //飞金币
        AnimTool.instance.CoinCollect2(transChest.position, GameObject.Find("Top").GetComponentInParent<UITopController>().LevelView.transform.position + Vector3.up * 0.5f, 8);
        Sequence seq = DOTween.Sequence();

        foreach (var item in Chests)
        {
            // Hiding every chest stops a second pick.
            item.gameObject.SetActive(false);
        }
        foreach (var item in Images)
        {
            item.gameObject.SetActive(true);
        }
        foreach (var item in Rewards)
        {
            item.gameObject.SetActive(true);
            // Join runs all the shakes at once, so the sequence ends after the 3-second shake.
            seq.Join(item.transform.DOShakeScale(3, 1, 10, 90, true));
        }
        seq.OnComplete(BC.CloseAll);
    }


    #endregion

}
