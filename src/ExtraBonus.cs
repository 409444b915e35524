/*
 * Runs the treasure-map side game of a machine. At each round start it looks for a Scroll card and
 * sets the machine's scroll chance. At round end a found scroll adds one map fragment, animating
 * it from the card into the next map slot; the first fragment waits for the player to confirm a
 * tip panel. When every slot is filled, the count resets and a box pick opens, and its multiplier
 * times the current bet is shown and credited on collect. Closing the map and collecting both
 * report the End state to SpecialRewardController, and leaving a level warns that collected
 * fragments will be lost.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtraBonus : MonoBehaviour
{
    /// <summary>
    /// Set by AroundStart when the visible cards hold a Scroll, then read and cleared by ARoundEnd
    /// or OnBtnStartCollectMap.
    /// </summary>
    bool isNeedShowMap;
    public static ExtraBonus instance;
    MachineController mc;
    Transform cardScrollTrans;
    CardsTypeSetting ctSetting;
    public GameObject mapPanel;
    /// <summary>
    /// Fragments collected so far. ResetMaps indexes listMaps with mapCount - 1, so the count must
    /// stay between 1 and listMaps.Count while it runs.
    /// </summary>
    public int mapCount;
    public List<Transform> listMaps;
    public Image imgMapAnim;
    ParticleSystem[] mapEffects;
    public Text txtMapRate;
    public Text txtMapTip;
    public GameObject bgMask;

    public GameObject gamePanel;
    public Text txtTotalBet;
    public Text txtMultiplay;
    public Text txtWin;
    public Transform btnBoxParent;
    Button[] btnBox;
    public Sprite sprBox;
    public Sprite sprBoxOpen;
    /// <summary>
    /// Denominator of the fragment counter text, and the cap on box picks checked in OnBtnBox.
    /// </summary>
    const int CAN_OPEN_BOX_COUNT = 10;

    public GameObject resultPanel;
    public Text txtWinCredits;
    public ParticleSystem psCoin;
    int winCredits;
    public Text txtBetCredits;
    /// <summary>
    /// Multipliers picked in the current box game; cleared in ResetGamePanel.
    /// </summary>
    List<int> randBet = new List<int>();
    Color colorGray = new Color(0.5f, 0.5f, 0.5f);

    public GameObject firstMapTipPanel;
    public GameObject exitLevelTipPanel;
    public Text txtExitTip;
    Action exitCall;

    private void Awake()
    {
        // Requires a scene object named ExtraBonus with a MapPanel child.
        GameObject temp = GameObject.Find("ExtraBonus");
        mapPanel = temp.transform.Find("MapPanel").gameObject;
        instance = this;
        // A zero Y scale hides the box game until ResetGamePanel scales it back to one.
        gamePanel.transform.localScale = new Vector3(1, 0, 1);
        imgMapAnim.DOFade(0, 0.1f);
        mapEffects = imgMapAnim.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < mapEffects.Length; i++)
        {
            mapEffects[i].Stop();
        }
    }


    void Start()
    {
        mapPanel.SetActive(true);
        // Pushes the panel 12 units below its start; ShowMapPanel(false) then tweens it and
        // deactivates it once done.
        mapPanel.transform.position = mapPanel.transform.position + Vector3.down * 12.0f;
        ShowMapPanel(false);
        ShowFirstMapTipPanel(false);
        ShowExitLevelTipPanel(false);
        ShowUIMapTip(false);
    }

   
    public void OnMachineInit()
    {
        // A new machine starts with the map hidden; an active panel would block the scroll chance.
        mapPanel.SetActive(false);
        mapCount = 0;
        isNeedShowMap = false;
        mc = MachineController.curMachine;
        ctSetting = mc.GetComponent<CardsTypeSetting>();
    }

    public void AroundStart()
    {
        cardScrollTrans = null;

        // Row 0 of each column is skipped. The break leaves only the inner loop, so when several
        // columns hold a Scroll, the last one scanned wins.
        for (int i = 0; i < mc.AllCardsList.Count; i++)
        {
            for (int j = 1; j < mc.AllCardsList[i].Count; j++)
            {
                if (mc.AllCardsList[i][j].GetComponent<CardScript>().TypeOfCard == CardType.Scroll)
                {
                    cardScrollTrans = mc.AllCardsList[i][j].transform;
                    break;
                }
            }
        }
        isNeedShowMap = cardScrollTrans != null;

        // Sets the scroll chance in the machine's card type settings from the current fragment
        // count.
        ctSetting.perCent_Scroll = GetScrollChance();
    }

    public void ARoundEnd()
    {
        if (isNeedShowMap)
        {
            // The first fragment is not counted here. The tip panel's button runs
            // OnBtnStartCollectMap, which counts it and plays the animation.
            if (mapCount == 0)
            {
                ShowFirstMapTipPanel(true);
                ShowUIMapTip(true);
            }
            else
            {
                mapCount++;
                ShowMapPanel(true);
                ResetMaps();
                isNeedShowMap = false;
            }
        }
    }


    /// <summary>
    /// Returns a percentage as 100 - n: 18 by default, 13 when mapCount is exactly 2, 10 at 6 and 8
    /// at 9. It returns 0 while free spins remain or the map panel is showing. Other counts, such
    /// as 3, fall back to 18.
    /// </summary>
    public int GetScrollChance()
    {
        Debug.Log(mapPanel);
        if (mapPanel == null)
        {
            return 0;
        }

        int n = 82;
        if (mapCount == 2)
        {
            n = 87;
        }
        if (mapCount == 6)
        {
            n = 90;
        }
        if (mapCount == 9)
        {
            n = 92;
        }
        Debug.Log(mc.FreeSpinTime);
        Debug.Log(mapPanel.activeSelf);
        if (mc.FreeSpinTime > 0 || mapPanel.activeSelf)
        {
            n = 100;
        }
        return 100 - n;
    }

    void Update()
    {

    }

    public void ShowMapPanel(bool isTrue)
    {
        if (isTrue)
        {
            mapPanel.SetActive(true);
            // Keeps the box game collapsed; only ResetGamePanel opens it.
            gamePanel.transform.localScale = new Vector3(1, 0, 1);
            resultPanel.SetActive(false);
            // The panel slides from its hidden position to the world origin after 0.2 s.
            mapPanel.transform.DOMove(Vector3.zero, 0.1f).SetDelay(0.2f);
            bgMask.SetActive(true);
            Image bg = bgMask.GetComponent<Image>();
            // Snaps the mask to transparent by completing the first fade at once, then fades it up
            // to 0.8 over 0.5 s. The same trick resets the map slot images.
            bg.DOFade(0, 0.1f);
            bg.DOComplete();
            bg.DOFade(0.8f, 0.5f);
        }
        else
        {
            bgMask.SetActive(false);
            mapPanel.transform.DOMove(Vector3.down * 12.0f, 0.2f).SetDelay(0.2f).OnComplete(() =>
            {
                mapPanel.SetActive(false);
            });
        }
    }

    public void ShowUIMapTip(bool isTrue)
    {
        txtMapTip.transform.parent.gameObject.SetActive(isTrue);
    }

    void ResetMaps()
    {
        for (int i = 0; i < listMaps.Count; i++)
        {
            // Shows only the slots filled before this fragment. With mapCount 3, slots 0 and 1 are
            // visible and the counter reads 2/10 until the new piece lands.
            listMaps[i].gameObject.SetActive(i < mapCount - 1);
        }
        txtMapRate.text = (mapCount - 1) + "/" + CAN_OPEN_BOX_COUNT;
        txtMapTip.text = txtMapRate.text;
        for (int i = 0; i < mapEffects.Length; i++)
        {
            mapEffects[i].Play();
        }
        // The flying map image starts at the scroll card found in AroundStart, so cardScrollTrans
        // must be set before this runs.
        imgMapAnim.transform.position = cardScrollTrans.position;
        imgMapAnim.DOFade(1, 0.1f).OnComplete(() =>
        {
            // Fading an already opaque image to 1 changes nothing and acts as a 0.2 s pause before
            // the flight.
            imgMapAnim.DOFade(1, 0.2f).OnComplete(() =>
            {
                for (int i = 0; i < mapEffects.Length; i++)
                {
                    mapEffects[i].Stop();
                }
                imgMapAnim.transform.DOMove(listMaps[mapCount - 1].position, 0.3f);
                imgMapAnim.DOFade(0.5f, 0.5f).SetDelay(0.5f).OnComplete(() =>
                {
                    txtMapRate.text = mapCount + "/" + CAN_OPEN_BOX_COUNT;
                    txtMapTip.text = txtMapRate.text;
                    imgMapAnim.DOFade(0, 0.2f);
                    Image map = listMaps[mapCount - 1].GetComponent<Image>();
                    map.gameObject.SetActive(true);
                    map.DOFade(0, 0.1f);
                    map.DOComplete();
                    map.DOFade(0.5f, 0.5f).OnComplete(() =>
                    {
                        // When the last slot is filled, all slots fade out, the count returns to 0
                        // and the box game opens. Otherwise the panel closes and the special
                        // reward sequence moves to End.
                        if (mapCount == listMaps.Count)
                        {
                            for (int i = 0; i < listMaps.Count; i++)
                            {
                                listMaps[i].GetComponent<Image>().DOFade(0, 0.3f).SetDelay(0.3f);
                            }
                            mapCount = 0;
                            txtMapRate.text = string.Empty;
                            txtMapTip.text = "0/10";
                            ResetGamePanel();
                        }
                        else
                        {
                            ShowMapPanel(false);
                            GameObject.Find("SpecialRewards").GetComponent<SpecialRewardController>().NextSpecialState((int)SepcialRewardState.End);
                        }
                    });
                });
            });
        });
    }


    void ResetGamePanel()
    {
        gamePanel.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f);
        txtTotalBet.text = mc.BetCoinsNow.ToValue();
        txtMultiplay.text = "0";
        txtWin.text = "0";
        if(btnBox == null)
        {
            // Box buttons are looked up once and reused across games.
            btnBox = btnBoxParent.GetComponentsInChildren<Button>();
        }
        for (int i = 0; i < btnBox.Length; i++)
        {
            btnBox[i].transform.localScale = Vector3.zero;
            // Staggers the boxes popping in: box i waits 0.5 + 0.1·i·r s with r between 0.6 and
            // 1.0, so box 4 appears between 0.74 and 0.9 s.
            btnBox[i].transform.DOScale(1, 0.5f).SetDelay(0.5f + 0.1f * i * UnityEngine.Random.Range(0.6f, 1.0f)).SetEase(Ease.OutBack);
            btnBox[i].GetComponent<Image>().sprite = sprBox;
            btnBox[i].GetComponentInChildren<Text>().text = string.Empty;
            btnBox[i].interactable = true;
            btnBox[i].GetComponent<Image>().color = Color.white;
        }
        randBet.Clear();
    }


    public void OnBtnBox(Button btn)
    {
        if (randBet.Count >= CAN_OPEN_BOX_COUNT)
        {
            return;
        }
        // Disabling every box after one press makes each game a single pick; the other boxes are
        // only revealed afterwards.
        for (int i = 0; i < btnBox.Length; i++)
        {
            btnBox[i].interactable = false;
        }
        btn.GetComponent<Image>().sprite = sprBoxOpen;
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnFastBonus", false);
        // Integer Random.Range excludes the upper bound. Rolls 0–84 (85%) give 3–7, 85–89 (5%)
        // give 1–2, 90–98 (9%) give 10–15, and 99 (1%) gives 20–30.
        int pick = UnityEngine.Random.Range(0, 100);
        if (pick < 85)
        {
            pick = UnityEngine.Random.Range(3, 8);
        }
        else if (pick < 90)
        {
            pick = UnityEngine.Random.Range(1, 3);
        }
        else if (pick < 99)
        {
            pick = UnityEngine.Random.Range(10, 16);
        }
        else
        {
            pick = UnityEngine.Random.Range(20, 31);
        }
        btn.GetComponentInChildren<Text>().text = pick + string.Empty;
        randBet.Add(pick);

        UpdateGamePanelUI();
        // Both wait 0.5 s, so the result panel opens while the other boxes are revealed. Starting
        // the coroutine by name passes btn as its single argument.
        Invoke("OpenResultPanel", 0.5f);
        StartCoroutine("DelayShowAllBoxResult", btn);
    }


    IEnumerator DelayShowAllBoxResult(Button curBtn)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < btnBox.Length; i++)
        {
            if (btnBox[i] != curBtn)
            {
                // Values on unpicked boxes are only shown and never enter winCredits. Numbers
                // above 15 are swapped for 1–7 nine times in ten, so high values appear rarely.
                int shownValue = UnityEngine.Random.Range(1, 31);
                if (shownValue > 15 && UnityEngine.Random.Range(0, 100) < 90)
                {
                    shownValue = UnityEngine.Random.Range(1, 8);
                }
                btnBox[i].GetComponentInChildren<Text>().text = shownValue + string.Empty;
                btnBox[i].GetComponent<Image>().color = colorGray;
            }
        }
    }


    void OpenResultPanel()
    {
        resultPanel.SetActive(true);
        txtWinCredits.text = "0";
        // Counts the win text up from 0 to winCredits, then pulses it in txtWinAnmComplete.
        Tools.Instance().ChangeValue(txtWinCredits, winCredits, 25, txtWinAnmComplete);
        psCoin.Play();
        Invoke("DelayPlayCoinSound", 0.3f);
    }

    public void OnBtnCollect()
    {
        resultPanel.SetActive(false);
        // The coins are added to TotalCoins and totalWin when this 2 s scale tween completes, not
        // at the press.
        transform.DOScale(1, 2).OnComplete(() =>
        {
            DataManager.Instance().TotalCoins += winCredits;
            MachineController.totalWin += winCredits;
        });
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnCollect", false);
        ShowMapPanel(false);
        GameObject.Find("SpecialRewards").GetComponent<SpecialRewardController>().NextSpecialState((int)SepcialRewardState.End);
    }

    void DelayPlayCoinSound()
    {
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animCoin", false);
    }

    void UpdateGamePanelUI()
    {
        int multiple = 0;
        for (int i = 0; i < randBet.Count; i++)
        {
            multiple += randBet[i];
        }
        txtMultiplay.text = multiple.ToString();
        // For example, a pick of 5 at a bet of 200 gives 1000 credits.
        winCredits = multiple * mc.BetCoinsNow;
        txtBetCredits.text = winCredits.ToValue();
    }

    private void txtWinAnmComplete()
    {
        txtWinCredits.transform.DOScale(1.3f, 0.3f).OnComplete(() =>
        {
            txtWinCredits.transform.DOScale(1, 0.3f);
        });
    }

    void ShowFirstMapTipPanel(bool isTrue)
    {
        firstMapTipPanel.SetActive(isTrue);
    }

    /// <summary>
    /// Counts the first fragment after the player confirms the tip, then follows the same path
    /// ARoundEnd uses for later fragments.
    /// </summary>
    public void OnBtnStartCollectMap()
    {
        mapCount++;
        ShowMapPanel(true);
        ResetMaps();
        isNeedShowMap = false;
        ShowFirstMapTipPanel(false);
    }

    public void ShowExitLevelTipPanel(bool isTrue, Action call = null)
    {
        // A null call keeps the earlier callback, so OnBtnExit still has one to invoke.
        if (call != null)
        {
            exitCall = call;
        }
        // With no fragments there is nothing to lose, so the exit runs at once without showing the
        // warning.
        if (mapCount == 0 && isTrue)
        {
            OnBtnExit();
        }
        else
        {
            if (isTrue)
            {
                txtExitTip.text = "You will lose " + mapCount + "/" + CAN_OPEN_BOX_COUNT + " treasure\nmap fragments you have\ncollected.";
            }
            exitLevelTipPanel.SetActive(isTrue);
        }
    }

    public void OnBtnExit()
    {
        ShowExitLevelTipPanel(false);
        ShowUIMapTip(false);
        // Runs the callback last saved by ShowExitLevelTipPanel.
        exitCall.Invoke();
    }

    public void OnBtnCancel()
    {
        mc.UITop.CloseMenu();
        ShowExitLevelTipPanel(false);
    }
}
