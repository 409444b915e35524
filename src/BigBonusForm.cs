/*
 * Drives the big bonus panel. Each wheel reports a collect value, a bonus value or a bet
 * multiplier, and the panel combines them as bet × (bonus + collect). Show resets the figures and
 * re-enables spinning. Spin locks the button and starts every child wheel. Collect adds the total
 * to the player's coins, flies coins and closes the panel. Other scripts reach it through the
 * static instance set in Awake.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BigBonusForm : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until the panel has woken once.
    /// </summary>
    public static BigBonusForm instance;

    public Text bigBonusCollectText;

    public Text bigBonusBonusText;

    public Text bigBonusBetText;

    public Button collectButton;

    public Button spinButton;

    public Sprite canNotSpinSpi;

    public Sprite canSpinSpi;

    public Text totalWinText;

    public GameObject spinButtonPart;

    private int bigBonusCollectValue = 0;

    public int BigBonusCollectValue
    {
        get { return bigBonusCollectValue; }
        // Each value setter recomputes the total from the fields at that moment. For example, bet
        // 3, bonus 200 and collect 1000 give 3 × (200 + 1000) = 3600.
        set { bigBonusCollectValue = value; bigBonusCollectText.text = value.ToString("N0"); TotalCollectValue = bigBonusBetValue * (bigBonusBonusValue + bigBonusCollectValue); }
    }

    private int bigBonusBonusValue = 0;

    public int BigBonusBonusValue
    {
        get { return bigBonusBonusValue; }
        set { bigBonusBonusValue = value; bigBonusBonusText.text = value.ToString("N0"); TotalCollectValue = bigBonusBetValue * (bigBonusBonusValue + bigBonusCollectValue); }
    }

    /// <summary>
    /// Starts at 1, so the total equals bonus + collect until a bet wheel sets the multiplier.
    /// </summary>
    private int bigBonusBetValue = 1;

    public int BigBonusBetValue
    {
        get { return bigBonusBetValue; }
        set { bigBonusBetValue = value; bigBonusBetText.text = value.ToString(); TotalCollectValue = bigBonusBetValue * (bigBonusBonusValue + bigBonusCollectValue); }
    }

    private int totalCollectValue = 0;

    public int TotalCollectValue
    {
        get { return totalCollectValue; }
        // Only updates the label; the setters above are what derive this value.
        set { totalCollectValue = value; totalWinText.text = totalCollectValue.ToString("n0"); }
    }

    private bool isCanCollcet;

    /// <summary>
    /// Shows or hides the collect button to match the flag.
    /// </summary>
    public bool IsCanCollect
    {
        get { return isCanCollcet; }
        set
        {
            isCanCollcet = value; collectButton.gameObject.SetActive(isCanCollcet);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once here. The panel then hides itself until ShowBigBonus
        // reactivates it.
        spinButton.onClick.AddListener(SpinBonus);
        collectButton.onClick.AddListener(CollectBonus);
        IsCanCollect = false;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitGame()
    {
        IsCanCollect = false;
    }

    public void SpinBonus()
    {
        spinButton.enabled = false;
        spinButton.GetComponent<Image>().sprite = canNotSpinSpi;
        spinButtonPart.SetActive(false);
        // Only active wheels under this panel are found and spun.
        foreach (AllBigBonus bigBonus in GetComponentsInChildren<AllBigBonus>())
        {
            bigBonus.SpinBonus();
        }
    }

    public void CollectBonus()
    {
        IsCanCollect = false;
        // Adds the total as it stands at the click, which reflects the wheels that have finished.
        DataManager.Instance().TotalCoins += totalCollectValue;
        // The string must match the method name, and the panel closes half a second after the
        // click.
        Invoke("CloseBigBonusForm", 0.5f);      
        AnimTool.instance.CoinCollect2(new Vector3(3, 0, 0), new Vector3(-1.2f, 3f, 0f)+ Vector3.up * 0.5f, 10);
    }
    public void ShowBigBonus()
    {
        gameObject.SetActive(true);
        ResetBonus();
    }

    public void CloseBigBonusForm()
    {
        gameObject.SetActive(false);
    }

    public void ResetBonus()
    {
        spinButton.enabled = true;
        spinButton.GetComponent<Image>().sprite = canSpinSpi;
        spinButtonPart.SetActive(true);
        // The bet is reset first, so after the next two setters the total ends at 1 × (0 + 0) = 0.
        BigBonusBetValue = 1;
        BigBonusBonusValue = 0;
        BigBonusCollectValue = 0;
    }
}
