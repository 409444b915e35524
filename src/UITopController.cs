/*
 * Runs the top bar: level, experience bar and total coins. These stay current through
 * DataManager's level-up and coin-change delegates, subscribed in Start and removed in OnDestroy.
 * The class opens and closes the menu, shop and piggy panels, each paired with a mask, and routes
 * the return to the lobby through an exit tip panel. The experience bar fills in small timed steps
 * and wraps through full when the new value is lower. If DataManager is missing, Start loads build
 * scene 1 instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UITopController : MonoBehaviour
{

    public Image ADJB;

    public Text LevelView;
    public Image LevelProgress;
    public Text TotalCoinsView;

    public GameObject PiggyUI;
    public GameObject ShopUI;

    public GameObject LobbyUI;
    public GameObject GameUI;
    //游戏菜单遮罩
    public GameObject MFMask;
    //存钱罐和商店遮罩
    public GameObject UTMask;

    public GameObject ADMask;

    /// <summary>
    /// Parent handed to AnimTool on each enable for the coin animations.
    /// </summary>
    public Transform transCoinAnimParent; 

    /// <summary>
    /// The running experience-bar animation, kept so that a new one can stop it first.
    /// </summary>
    Coroutine ct;


    private void OnEnable()
    {
        AnimTool.instance.InitCoinAnim(transCoinAnimParent);
    }

    void Start()
    {
        if (DataManager.Instance() == null)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            return;
        }
        if (MissionsManager.Instance().NextLevel == MissionLevel.LobbyScene)
        {
            AudioManager.Instance().PlayMusicFromRes("Sound/Bgm/lobby", true); 
        }
        //事件的订阅
        DataManager.Instance().Dele_PlayerLevelUp += SetLevelView;
        DataManager.Instance().Dele_PlayerLevelUp += SetExpView;
        DataManager.Instance().Dele_UpdateTotalCoins += SetTotalCoinsView;
        SetExpView();
        SetLevelView();
        TotalCoinsView.text = "0";
        SetTotalCoinsView(DataManager.Instance().TotalCoins);
    }

    //======================UI修改方法

    //等级的显示
    private void SetLevelView()
    {
        LevelView.text = DataManager.Instance().PlayerLevel.ToString();
    }

    //设置总额度的显示
    private void SetTotalCoinsView(long val)
    {
        Tools.Instance().ChangeValue(TotalCoinsView, val, 25); 
    }
    
    //设置经验值的进度显示
    public void SetExpView()
    {

        // Fraction of the current level's experience; for example, 30 of 120 gives 0.25.
        float val = (float)(DataManager.Instance().PlayerExp) / (float)(DataManager.Instance().ExpToLevelUp);
        // Stops any unfinished animation so that two coroutines never write fillAmount at once.
        if (ct != null)
        {
            StopCoroutine(ct);
        }
        
        ct = StartCoroutine(ProgressAnima(LevelProgress, val));
    }

    IEnumerator ProgressAnima(Image prog, float endVal)
    {
        // Differences under 0.002 are set at once, with no animation.
        if (Mathf.Abs(endVal - prog.fillAmount) < 0.002f)
        {
            prog.fillAmount = endVal;
            yield break;
        }
        if (endVal > prog.fillAmount)
        {
            // About one step per hundredth of fill, every 0.02s; for example, 0.2 to 0.5 takes 30
            // steps of 0.01, about 0.6s.
            int steps = (int)(100 * (endVal - prog.fillAmount));
            float step = (endVal - prog.fillAmount) / steps;

            for (int i = 0; i < steps; i++)
            {
                prog.fillAmount += step;
                yield return new WaitForSeconds(0.02f);

            }
            prog.fillAmount = endVal;
        }
        else
        {
            // A lower target means a level was gained: fill to 1, reset to 0, then rise to the
            // target.
            int steps = (int)(100 * (1 - prog.fillAmount));
            float step = (1 - prog.fillAmount) / steps;

            for (int i = 0; i < steps; i++)
            {
                prog.fillAmount += step;
                yield return new WaitForSeconds(0.02f);
            }
            prog.fillAmount = 0;
            steps = (int)(100 * (endVal - prog.fillAmount));
            step = (endVal - prog.fillAmount) / steps;

            for (int i = 0; i < steps; i++)
            {
                prog.fillAmount += step;
                yield return new WaitForSeconds(0.02f);
            }
            prog.fillAmount = endVal;
        }
    }

    public void ShowMenu()
    {
        // Acts as a toggle: with either menu open, a press closes both.
        if (GameUI.activeSelf || LobbyUI.activeSelf)
        {
            CloseMenu();
            return;
        }
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;

        // Scenes above build index 2 use the in-game menu; the others use the lobby menu.
        if (sceneIndex > 2)
        {
            GameUI.SetActive(true);
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnMenu");
        }
        else
        {
            LobbyUI.SetActive(true);
            AudioManager.Instance().PlayEffectFromRes("Sound/Clip/btnMenu");

        }
        MFMask.SetActive(true);

    }

    public void CloseMenu()
    {
        GameUI.SetActive(false);
        LobbyUI.SetActive(false);
        MFMask.SetActive(false);
    }

    public void ShowShop()
    {
        ShopUI.SetActive(true);
        UTMask.SetActive(true);
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/panelStore");
    }

    public void CloseShop()
    {
        ShopUI.SetActive(false);
        UTMask.SetActive(false);
    }

    public void ShowPiggy()
    {
        PiggyUI.SetActive(true);
        UTMask.SetActive(true);
    }

    public void ClosePiggy()
    {
        PiggyUI.SetActive(false);
        UTMask.SetActive(false);
    }

    public void ReturnLobby()
    {
        // DoReturnLobby is passed to the exit tip panel as its callback, so the lobby is not
        // loaded here.
        ExtraBonus.instance.ShowExitLevelTipPanel(true,DoReturnLobby);
        GameUI.SetActive(false);
    }

    void DoReturnLobby()
    {
        MissionsManager.Instance().LoadLevel(MissionLevel.LobbyScene);
    }


    void OnDestroy()
    {
        // There is nothing to unsubscribe from when DataManager is null or destroyed.
        if (!DataManager.Instance())
        {
            return;
        }
        DataManager.Instance().Dele_PlayerLevelUp -= SetLevelView;
        DataManager.Instance().Dele_UpdateTotalCoins -= SetTotalCoinsView;
        DataManager.Instance().Dele_PlayerLevelUp -= SetExpView;
    }

    //=====================高级功能相关
    public void OnExit()
    {
        Application.Quit();
    }

    public void ADguanbi()
    {
        ADMask.SetActive(false);
    }

    public void ADdakai()
    {
        ADMask.SetActive(true);
    }

    public void Showrende()
    {
        ADManager.instance.ShowRewardVideo();
    }
}
