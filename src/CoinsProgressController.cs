/*
 * Animates a piggy-bank meter. On enable it hides every coin child, then slides a moving coin
 * across once per filled step and reveals the coins up to that step. The step count is
 * PiggyBankCoins over PiggyBankMax, scaled to 0..41. When the run ends, the break button pops in.
 * OnPurchaseSuccess shrinks the shown coins away in reverse order and empties the bank.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinsProgressController : MonoBehaviour
{
    public GameObject Coins;
    public Text SaveCoinsNow;

    Transform[] trans_Coins;
    Transform MoveCoin;
    int _coinsNum;

    public Button btnBreak;

    private Vector2 oriVec = new Vector2(300 , 0);
    // Use this for initialization
    void OnEnable()
    {
        InitCoins();
    }

    private void InitCoins()
    {
        btnBreak.transform.localScale = Vector3.zero;
        // Completes every active DOTween tween globally, so earlier coin and button tweens reach
        // their end values before the reset.
        DOTween.CompleteAll();
        StopCoroutine("MoveTheCoins");
        // Fill ratio times 41, truncated; for example, 500 of 1000 coins gives 20 steps.
        _coinsNum = (int)(((float)DataManager.Instance().PiggyBankCoins / (float)DataManager.Instance().PiggyBankMax) * 41);
        if (trans_Coins == null)
        {

            trans_Coins = Coins.GetComponentsInChildren<Transform>();
        }
        // Starts at 1 because GetComponentsInChildren includes the Coins object itself at index 0.
        for (int i = 1; i < trans_Coins.Length; i++)
        {
            trans_Coins[i].gameObject.SetActive(false);

        }
        // The child at index 41 serves as the sliding coin, so the array needs at least 42
        // entries.
        MoveCoin = trans_Coins[41];
        MoveCoin.gameObject.SetActive(true);

        SaveCoinsNow.text = DataManager.Instance().PiggyBankCoins.ToString("N0");
        // Started by name so that StopCoroutine("MoveTheCoins") can stop it.
        StartCoroutine("MoveTheCoins", _coinsNum);
    }

    IEnumerator MoveTheCoins(int num)
    {
        for (int i = 0; i < num; i++)
        {
            // A per-iteration copy, so the callback keeps this step's index.
            int index = i;
            // Step i slides the coin to x = 11*i - 183; for example, step 0 ends at -183 and step
            // 20 at 37.
            MoveCoin.transform.DOLocalMoveX(11 * i - 183, 0.12f).OnComplete(() =>
            {
                ShowACoin(index);
            });
            yield return new WaitForSeconds(0.12f);
        }
        btnBreak.gameObject.SetActive(true);
        btnBreak.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack);
    }

    void ShowACoin(int num)
    {
        // Snaps the mover back to (300, 0) before the next step's slide starts.
        MoveCoin.transform.localPosition = oriVec;
        // Reveals indices 1..num+1, which is num+1 coins for step num.
        for (int i = 1; i < num + 2; i++)
        {
            trans_Coins[i].gameObject.SetActive(true);
            trans_Coins[i].localScale = Vector3.one;
        }
        AudioManager.Instance().PlayEffectFromRes("Test/One");
    }

    public void OnPurchaseSuccess()
    {
        int num = (int)(((float)DataManager.Instance().PiggyBankCoins / (float)DataManager.Instance().PiggyBankMax) * 41);

        for (int i = 1; i < num + 1; i++)
        {
            // A delay of (num - i) * 0.05s makes the highest coin shrink first.
            trans_Coins[i].DOScale(0, 0.5f).SetDelay((num - i) * 0.05f);
        }
        // The bank empties at once while the shrink tweens are still playing.
        DataManager.Instance().PiggyBankCoins = 0;
        SaveCoinsNow.text = "0";
    }


    void OnDisable()
    {
        StopCoroutine("MoveTheCoins");
    }
}
