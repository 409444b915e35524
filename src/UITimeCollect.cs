/*
 * Runs a timed collect bonus with five stages, each with a wait in minutes and a coin reward; the
 * last stage's reward is a wheel. The stage index and its deadline, in seconds since midnight,
 * persist in PlayerPrefs. A coroutine refreshes the countdown each second until it reaches zero,
 * then shows the collect button. Collecting pays the reward and advances the stage, which wraps to
 * 0 and starts the bonus game after the fifth. It then sets and saves the next deadline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UITimeCollect : MonoBehaviour
{

    private int collectCount;
    public Transform collectPointTrans;

    private Image[] imgCollectPoint;
    public Sprite sprCollectNormal;
    public Sprite sprCollectOver;
    /// <summary>
    /// Parallel to listNeedTime and indexed by collectCount; a reward of 0 marks the wheel stage.
    /// </summary>
    private List<int> listReward = new List<int> { 2000, 3000, 5000, 10000, 0 };
    /// <summary>
    /// Wait in minutes before each stage can be collected.
    /// </summary>
    private List<int> listNeedTime = new List<int>() { 1, 5,10, 15, 20 };

    public TimeCollectGame tcGame;
    public BigBonusForm UiButten;
    private int nextSeconds = -1;
    public Text txtTimeShow;
    public Button btnCollect;
    void Start()
    {
        collectCount = PlayerPrefs.GetInt("collectCount", 0);
        nextSeconds = PlayerPrefs.GetInt("nextSeconds", -1);
        imgCollectPoint = collectPointTrans.GetComponentsInChildren<Image>();
        btnCollect.gameObject.SetActive(false);
        InitCollect();
        UpdateUI();
        StartCoroutine("CollectTimeRunning");
    }

    IEnumerator CollectTimeRunning()
    {
        while (true)
        {
            UpdateTimeTxt();
            yield return new WaitForSeconds(1);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void InitCollect()
    {
        // Resets the deadline when none is saved or when it lies further ahead than a full wait;
        // for example, at stage 1 a deadline 1000s away exceeds the 300s wait.
        if (nextSeconds < 0 || nextSeconds - DateTime.Now.TimeOfDay.TotalSeconds >= listNeedTime[collectCount] * 60)
        {
            SetNextCollectTime(listNeedTime[collectCount]);
        }

    }

    private void SetNextCollectTime(int minute)
    {
        TimeSpan timespan = DateTime.Now.TimeOfDay;
        // For example, at 10:00:00 (36000s) a 5-minute wait stores 36000 + 300 - 1 = 36299.
        nextSeconds = (int)timespan.TotalSeconds + minute * 60 - 1;
        PlayerPrefs.SetInt("nextSeconds", nextSeconds);

    }

    private void UpdateTimeTxt()
    {
        string moneyTxt = listReward[collectCount] != 0 ? "$" + listReward[collectCount].ToString("n0") : "WHEEL";

        TimeSpan timespan = DateTime.Now.TimeOfDay;
        int dSecond = nextSeconds - (int)timespan.TotalSeconds;
        // A wait that began before midnight counts on past it, when the clock starts again at 0.
        if (dSecond > listNeedTime[collectCount] * 60)
        {
            dSecond -= 86400;
        }
        // Splits the remaining seconds; for example, 299 shows as 00:04:59.
        int dM = dSecond / 60;
        int dS = dSecond % 60;
        txtTimeShow.text = moneyTxt + " BONUS\nin  00:" + dM.ToString("00") + ":" + dS.ToString("00");
        if (dSecond <= 0)
        {
            btnCollect.gameObject.SetActive(true);
            StopCoroutine("CollectTimeRunning");
        }

    }

    private void UpdateUI()
    {
        for (int i = 0; i < imgCollectPoint.Length; i++)
        {
            // Stages already collected show the over sprite.
            imgCollectPoint[i].sprite = i < collectCount ? sprCollectOver : sprCollectNormal;
        }
    }

    public void Closelottery()
    {
        UiButten.gameObject.SetActive(false);

    }
    public void OnBtnCollect()
    {
        if (btnCollect)
        {
            btnCollect.gameObject.SetActive(false);
        }
        // Pays the reward of the stage just finished, before the index advances.
        DataManager.Instance().TotalCoins += listReward[collectCount];
        collectCount++;
        // After the fifth collect, the index wraps to 0 and the wheel game starts; the wheel stage
        // adds 0 coins.
        if (collectCount == 5)
        {
            //转盘
            collectCount = 0;
            tcGame.StartGame();
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/panelShow");
        }
        else
        {
            // Flies 5 + collectCount coins from the button toward the level text, half a unit
            // above it.
            AnimTool.instance.CoinCollect2(btnCollect.transform.position, GameObject.Find("Top").GetComponentInParent<UITopController>().LevelView.transform.position + Vector3.up * 0.5f, 5 + collectCount, () =>
            {
            }, 1.5f);



        }
        PlayerPrefs.SetInt("collectCount", collectCount);
        UpdateUI();
        SetNextCollectTime(listNeedTime[collectCount]);
        // Restarts the countdown, which stopped itself when the deadline was reached.
        StopCoroutine("CollectTimeRunning");
        StartCoroutine("CollectTimeRunning");
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnCollect");
    }

}
