/*
 * Daily login reward panel with a seven-step streak, kept in PlayerPrefs as the last collection
 * day and the current level. Start works out whether a day has passed, resets the streak after a
 * gap of more than one day, and fills in amounts and check marks. It then hides the panel until
 * ShowDailyBonusPanel opens it. OnBtnCollect pays the current step, records today and advances the
 * streak.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UIDailyBonusPanel : MonoBehaviour
{
    public Transform txtParent;
    public Transform hookParent;
    public GameObject Today;

    List<int> listDailyBonus;
    public Text txtDailyBonus;
    public Button btnCollect;

    int curBonusLevel;

    Image[] imgHook;

    /// <summary>
    /// Reward for each streak step, from 5,000 to 70,000; curBonusLevel indexes this list from 0 to
    /// 6.
    /// </summary>
    public UIDailyBonusPanel()
    {
        List<int> list = new List<int>();
        list.Add(5000);
        list.Add(8000);
        list.Add(14000);
        list.Add(20000);
        list.Add(30000);
        list.Add(45000);
        list.Add(70000);

        listDailyBonus = list;
    }
    // Use this for initialization
    void Start()
    {
        if (!btnCollect.gameObject)
        {
            Today.gameObject.SetActive(true);
        }

        int today=DateTime.Now.DayOfYear;//两个数 为 当前从1月1号 为基准 过了多少天
        // With nothing stored, the default of two days ago counts as a broken streak, so the level
        // resets to 0 and the button shows.
        int lastBonusDay = PlayerPrefs.GetInt("lastBonusDay", today - 2);
        curBonusLevel = PlayerPrefs.GetInt("curBonusLevel", 0);
        // A later day than today was stored last year: count today on from last year's days.
        if (lastBonusDay > today)
        {
            // For example, a last day of 365 and today 1 after a 365-day year gives 366, a gap of
            // one, so the streak continues.
            today += DateTime.IsLeapYear(DateTime.Now.Year - 1) ? 366 : 365;
        }
        if (today - lastBonusDay > 1)
        {
            curBonusLevel = 0;
            PlayerPrefs.SetInt("curBonusLevel", curBonusLevel);
        }

        Text[] bonusTexts = txtParent.GetComponentsInChildren<Text>();

        // Expects no more Text children than the seven amounts in listDailyBonus.
        for (int i = 0; i < bonusTexts.Length; i++)
        {
            bonusTexts[i].text = listDailyBonus[i].ToString("n0");
        }
        txtDailyBonus.text = "0";

        if (today - lastBonusDay >=1)
        {
            btnCollect.gameObject.SetActive(true);
            txtDailyBonus.text = listDailyBonus[curBonusLevel].ToString("n0");

        }
        else
        {
            btnCollect.gameObject.SetActive(false);
            Today.gameObject.SetActive(true);
        }

        imgHook = hookParent.GetComponentsInChildren<Image>();
        for (int i = 0; i < imgHook.Length; i++)
        {
            // Shows a hook for each step already collected; with a level of 3, the first three
            // hooks show.
            imgHook[i].gameObject.SetActive(i < curBonusLevel ? true : false);
        }

        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void OnBtnCollect()
    {
        DataManager.Instance().TotalCoins += listDailyBonus[curBonusLevel];
        
        imgHook[curBonusLevel].gameObject.SetActive(true);
        btnCollect.gameObject.SetActive(false);
        Today.gameObject.SetActive(true);

        // The number of flying coins grows with the step by integer division, for example 7 at
        // level 3.
        AnimTool.instance.CoinCollect2(imgHook[curBonusLevel].transform.position, GameObject.Find("Top").GetComponentInParent<UITopController>().LevelView.transform.position + Vector3.up * 0.5f, 6 + curBonusLevel / 2);

        PlayerPrefs.SetInt("lastBonusDay", DateTime.Now.DayOfYear);
        // The level stays at 6 after the last step, so later days keep paying the top reward until
        // the streak breaks.
        if (curBonusLevel < 6)
            curBonusLevel++;
        PlayerPrefs.SetInt("curBonusLevel", curBonusLevel);

        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnCollect");
    }

    public void ShowDailyBonusPanel(bool isTrue)
    {
        if (isTrue)
        {
            AnimTool.instance.ScaleOpen(gameObject);
        }
        else
        {
            AnimTool.instance.ScaleClose(gameObject);
        }
    }
}
