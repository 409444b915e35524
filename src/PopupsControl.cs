/*
 * Manages the shop offer popups. Awake stores the instance and wires every buy and close button.
 * Start hides all panels and calls Activity, which in the first three build scenes gives a 1-in-8
 * chance to show the first offer the player qualifies for. Eligibility combines a PlayerPrefs
 * purchase counter with the active Time_Manager states. Each shown panel brings up the shared
 * Mask, and every close hides it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The names form PlayerPrefs keys through ToString ("IB" + name), so renaming a value changes
/// which saved counter it reads.
/// </summary>
public enum KindofPopups
{
    Super,

    Special,

    Limited,

    Welcome,

    HotWeekend,

    Christmas,

    HappyHour

}

public class PopupsControl : MonoBehaviour
{
    //定义静态变量
    public static PopupsControl _instance = null;
    /// <summary>
    /// Each panel needs children named "btnCommonBuy" and "btnCommonClose". Panels that ShowPop
    /// checks also need a "Time" child with a Text.
    /// </summary>
    public GameObject GO_Super;

    public GameObject GO_Special;

    public GameObject GO_Limited;

    public GameObject GO_Welcome;

    public GameObject GO_HotWeekend;

    public GameObject GO_Christmas;

    public GameObject GO_HappyHour;

    /// <summary>
    /// A single backdrop shared by all panels.
    /// </summary>
    public GameObject Mask;

    private readonly static bool isHaveClone = false;

    /// <summary>
    /// Buttons are wired in Awake, so all GO_ fields must be assigned before the scene starts.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        InitButton();
    }
    public void Start()
    {
        // Panels are hidden before Activity can open one.
        InitPopups();
        if (DataManager.Instance() == null)
        {
            // Execution continues to Activity in the same call after the load request.
            SceneManager.LoadScene(1);
        }
        Activity();
    }
    /// <summary>
    /// Opens the Christmas panel directly, with no purchase or time-state check. Popupsinstans
    /// calls this.
    /// </summary>
    public void Riqiqi()
    {
        Debug.Log("我进来看圣诞");
        Mask.SetActive(true);
        GO_Christmas.SetActive(true);
    }
    /// <summary>
    /// Shows the Christmas panel when the current local time lies in any of the parsed windows.
    /// DateTime.Parse uses the current culture, and a date-only string parses to midnight, so only
    /// the first instant of the end day counts as inside.
    /// </summary>
    public void Riqi()
    {
        DateTime beginTime1 = DateTime.Parse("2018-12-22");
        DateTime endTime1 = DateTime.Parse("2019-1-8");
        bool inRange1 = IsInDate(DateTime.Now, beginTime1, endTime1);
        DateTime beginTime2 = DateTime.Parse("2018-12-22");
        DateTime endTime2 = DateTime.Parse("2019-1-8");
        bool inRange2 = IsInDate(DateTime.Now, beginTime2, endTime2);
        DateTime beginTime3 = DateTime.Parse("2018-12-22");
        DateTime endTime3 = DateTime.Parse("2019-1-8");
        bool inRange3 = IsInDate(DateTime.Now, beginTime3, endTime3);
        if (inRange1 || inRange2 || inRange3)
        {
            Mask.SetActive(true);
            GO_Christmas.SetActive(true);
        }
    }
    private bool IsInDate(DateTime dt, DateTime dt1, DateTime dt2)
    {
        // Both ends are inclusive: dt1 <= dt <= dt2.
        return dt.CompareTo(dt1) >= 0 && !(dt.CompareTo(dt2) > 0);
    }
    public void Invok()
    {
        // Name-based delay of 0.1 seconds; the string must match Riqi.
        Invoke("Riqi", 0.1f);
    }
    #region 展示商品
    public void Activity()
    {
        //得到当前的关卡
        int index = SceneManager.GetActiveScene().buildIndex;
        // Build indices 0 to 2 are the only scenes that go on.
        if (index > 2)
            return;
        //小概率弹出商品
        if (UnityEngine.Random.Range(0, 8) == 5)
        {
            // Both run only on that roll: the offer pick and the Christmas date check.
            ShowDealNow();
            Invok();
        }
    }
    /// <summary>
    /// For Super, Christmas, Special, Limited and Welcome, the saved counter must be below 1 and
    /// the matching time state must be active. GetInt returns 0 for a missing key, so a player with
    /// no record passes. HotWeekend and HappyHour need only their time state, and any other value
    /// returns false.
    /// </summary>
    private bool CanBuyThis(KindofPopups kind)
    {
        switch (kind)
        {
            case KindofPopups.Super:
                if (PlayerPrefs.GetInt("IB" + kind.ToString()) < 1 && Time_Manager.Instance().TimeStates.Contains(TimeState.IsSuperDay))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case KindofPopups.Christmas:
                if (PlayerPrefs.GetInt("IB" + kind.ToString()) < 1 && Time_Manager.Instance().TimeStates.Contains(TimeState.IsChristmas))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case KindofPopups.Special:
                if (PlayerPrefs.GetInt("IB" + kind.ToString()) < 1 &&
                    Time_Manager.Instance().TimeStates.Contains(TimeState.IsSpecial))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case KindofPopups.Limited:
                if (PlayerPrefs.GetInt("IB" + kind.ToString()) < 1 &&
                    Time_Manager.Instance().TimeStates.Contains(TimeState.IsLimiteDay))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case KindofPopups.Welcome:
                if (PlayerPrefs.GetInt("IB" + kind.ToString()) < 1 && Time_Manager.Instance().TimeStates.Contains(TimeState.IsWelcome))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            case KindofPopups.HotWeekend:
                if (Time_Manager.Instance().TimeStates.Contains(TimeState.IsHotWeekend))
                {
                    return true;
                }
                return false;
            case KindofPopups.HappyHour:
                if (Time_Manager.Instance().TimeStates.Contains(TimeState.IsHappyHour))
                {
                    return true;
                }
                return false;
        }
        return false;
    }
    public void ShowPop(KindofPopups kind)
    {
        // Checks again, so callers that skipped CanBuyThis are still filtered.
        if (!CanBuyThis(kind))
        {
            return;
        }
        switch (kind)
        {
            case KindofPopups.Welcome:
                GO_Welcome.SetActive(true);
                Mask.SetActive(true);
                break;
            case KindofPopups.Super:
                // Timed panels stay closed once their Time label reads "Complete". Welcome and
                // Christmas have no such check.
                if (GO_Super.transform.Find("Time").GetComponent<Text>().text == "Complete")
                    return;
                GO_Super.SetActive(true);
                Mask.SetActive(true);
                break;
            case KindofPopups.Christmas:
                GO_Christmas.SetActive(true);
                Mask.SetActive(true);
                break;
            case KindofPopups.Special:
                if (GO_Special.transform.Find("Time").GetComponent<Text>().text == "Complete")
                    return;
                GO_Special.SetActive(true);
                Mask.SetActive(true);
                break;
            case KindofPopups.Limited:
                if (GO_Limited.transform.Find("Time").GetComponent<Text>().text == "Complete")
                    return;
                GO_Limited.SetActive(true);
                Mask.SetActive(true);
                break;
            case KindofPopups.HotWeekend:
                if (GO_HotWeekend.transform.Find("Time").GetComponent<Text>().text == "Complete")
                    return;
                GO_HotWeekend.SetActive(true);
                Mask.SetActive(true);
                break;

            case KindofPopups.HappyHour:
                if (GO_HappyHour.transform.Find("Time").GetComponent<Text>().text == "Complete")
                    return;
                GO_HappyHour.SetActive(true);
                Mask.SetActive(true);
                break;
        }
    }
    public void ShowDealNow()
    {
        // Defers the pick by 0.1 seconds through the method name.
        Invoke("Invokkk", 0.1f);
    }

    public void Invokkk()
    {

        // At most one panel opens. If the first eligible kind is then blocked by its "Complete"
        // label, the loop has already stopped, so nothing shows.
        foreach (KindofPopups kind in showOrder)
        {
            if (CanBuyThis(kind))
            {
                ShowPop(kind);
                break;
            }
        }
    }

    #endregion

    //关闭所有的商品
    public void CloseAllPop()
    {
        // GO_List is filled in Start, so before then only the Mask is hidden.
        foreach (GameObject item in GO_List)
        {
            item.SetActive(false);
        }
        Mask.SetActive(false);
    }

    public void ClosePop(KindofPopups kind)
    {

        // The Mask is hidden even if another panel is still open.
        Mask.SetActive(false);
        switch (kind)
        {
            case KindofPopups.Special:
                GO_Special.SetActive(false);
                break;
            case KindofPopups.Christmas:
                GO_Christmas.SetActive(false);
                break;
            case KindofPopups.Limited:
                GO_Limited.SetActive(false);
                break;
            case KindofPopups.HotWeekend:
                GO_HotWeekend.SetActive(false);
                break;
            case KindofPopups.Welcome:
                GO_Welcome.SetActive(false);
                break;
            case KindofPopups.Super:
                GO_Super.SetActive(false);
                break;
            case KindofPopups.HappyHour:
                GO_HappyHour.SetActive(false);
                break;

        }
    }
    private void InitButton()
    {
        // Each buy button requests the product tied to its panel, and each close button closes
        // only that panel. Running this again would add duplicate listeners.
        GO_HappyHour.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_happyhour_2p9);
        });
        GO_Special.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_special_9p9);

        });
        GO_Limited.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_limited_1p9);

        });
        GO_HotWeekend.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_hotweekend_9p9);

        });
        GO_Welcome.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_welcome_4p9);

        });
        GO_Super.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_super_99p9);

        });
        GO_Christmas.transform.Find("btnCommonBuy").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            UnityIAPManager.Instance().BuyProducts(ProductId.mb_christmas_9p9);

        });
        GO_HappyHour.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.HappyHour);
        });
        GO_Special.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.Special);
        });
        GO_Limited.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.Limited);
        });
        GO_HotWeekend.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.HotWeekend);
        });
        GO_Welcome.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.Welcome);
        });
        GO_Super.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.Super);
        });
        GO_Christmas.transform.Find("btnCommonClose").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            ClosePop(KindofPopups.Christmas);
        });
    }

    /// <summary>
    /// Used only by CloseAllPop; InitPopups fills it.
    /// </summary>
    private List<GameObject> GO_List = new List<GameObject>();

    /// <summary>
    /// Priority order for Invokkk; the first eligible kind wins.
    /// </summary>
    private KindofPopups[] showOrder = { KindofPopups.Super, KindofPopups.Special, KindofPopups.Limited, KindofPopups.Welcome, KindofPopups.HotWeekend,KindofPopups.HappyHour, KindofPopups.Christmas };

    private void InitPopups()
    {
        GO_List.Add(GO_Welcome);
        GO_List.Add(GO_HappyHour);
        GO_List.Add(GO_Special);
        GO_List.Add(GO_Limited);
        GO_List.Add(GO_HotWeekend);
        // List order does not matter, since the list is only iterated to hide every panel.
        GO_List.Add(GO_Super);
        GO_List.Add(GO_Christmas);
        GO_Welcome.SetActive(false);
        GO_HappyHour.SetActive(false);
        GO_Special.SetActive(false);
        GO_Limited.SetActive(false);
        GO_HotWeekend.SetActive(false);

        GO_Super.SetActive(false);
        GO_Christmas.SetActive(false);
    }

    /// <summary>
    /// Unity creates the component. Instance returns the last one to run Awake, or null before any
    /// has.
    /// </summary>
    private PopupsControl() { }

    public static PopupsControl Instance()
    {
        return _instance;
    }
}
