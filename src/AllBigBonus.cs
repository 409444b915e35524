/*
 * Runs one bonus wheel. It gathers its ABigBonus slices, picks one at random when spun, and tweens
 * the ring so that slice lands. When the tween ends, it writes the slice's value into BigBonusForm
 * according to the wheel's type. BigBonusForm.SpinBonus starts every wheel at once, and each wheel
 * reports its own result when its tween finishes.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AllBigBonus : MonoBehaviour
{
    /// <summary>
    /// Decides which BigBonusForm figure this wheel sets: collect value, bonus value or bet
    /// multiplier.
    /// </summary>
    public BonusType myBonusType = BonusType.collect;

    /// <summary>
    /// Holds the first slice found for each bonusID; later duplicates are left out here but still
    /// appear in the list.
    /// </summary>
    public Dictionary<int, ABigBonus> allBigBonus = new Dictionary<int, ABigBonus>();

    public List<ABigBonus> allBigBonusList = new List<ABigBonus>();

    public Button spinButton;

    public float spinTime = 3f;

    public GameObject bonusRound;

    public Sprite unClickSpi;

    /// <summary>
    /// Circle radius that ABigBonus uses to place the slices.
    /// </summary>
    public int radius;

    public GameObject bonusPart;

    private int winBonusID = 0;

    private ABigBonus winBigBonus;

    public int WinBonusID
    {
        get { return winBonusID; }
        // Setting the ID also caches the slice at that list index, which WinBonus reads later; the
        // ID must be a valid index.
        set { winBonusID = value; winBigBonus = allBigBonusList[winBonusID]; }
    }

    public enum BonusType
    {
        collect,
        bonus,
        bet
    }

    // Start is called before the first frame update
    void Awake()
    {
        InitGame();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Start()
    {

    }

    private void InitGame()
    {
        // Clearing first keeps a repeated InitGame from adding the slices twice.
        allBigBonus.Clear();
        allBigBonusList.Clear();
        foreach (ABigBonus bonus in GetComponentsInChildren<ABigBonus>())
        {
            allBigBonusList.Add(bonus);
            if (!allBigBonus.ContainsKey(bonus.bonusID))
            {
                allBigBonus.Add(bonus.bonusID, bonus);
            }
        }

        bonusPart.SetActive(false);
    }

    public void SpinBonus()
    {
        spinButton.GetComponent<Image>().sprite = unClickSpi;
        spinButton.enabled = false;
        // The int overload of Range excludes its maximum, so the result runs from 0 to Count-1.
        WinBonusID = UnityEngine.Random.Range(0, allBigBonusList.Count);
        // Ten full turns plus the slice's angle. Rotating by the negative of this brings the slice
        // back to the ring's local angle 0; for example, angle 112 gives a target of -3712
        // degrees.
        int rotateAngle = 3600 + winBigBonus.bonusAngel;
        // FastBeyond360 keeps the full turns instead of taking the shortest path. The payout waits
        // for OnComplete.
        bonusRound.transform.DOLocalRotate(new Vector3(0, 0, -rotateAngle), spinTime, RotateMode.FastBeyond360)
            .OnComplete(WinBonus);

        // The spin effect stays visible only while the tween runs; WinBonus and OnDisable hide it.
        bonusPart.SetActive(true);
    }

    private void WinBonus()
    {
        switch (myBonusType)
        {
            case BonusType.collect:
                CollectValue();
                break;
            case BonusType.bonus:
                BonusValue();
                break;
            case BonusType.bet:
                // A bet wheel sets the multiplier and, like a collect wheel, shows the collect
                // button.
                BigBonusForm.instance.BigBonusBetValue = winBigBonus.bonusValue;
                BigBonusForm.instance.IsCanCollect = true;
                break;
            default:
                break;
        }

        bonusPart.SetActive(false);
    }

    /// <summary>
    /// Hides the effect if the form closes mid-spin.
    /// </summary>
    private void OnDisable()
    {
        bonusPart.SetActive(false);
    }

    private void CollectValue()
    {
        BigBonusForm.instance.BigBonusCollectValue = winBigBonus.bonusValue;
        BigBonusForm.instance.IsCanCollect = true;
    }

    private void BonusValue()
    {
        BigBonusForm.instance.BigBonusBonusValue = winBigBonus.bonusValue;
    }

    private void BetValue()
    {
        BigBonusForm.instance.BigBonusBetValue = winBigBonus.bonusValue;
        BigBonusForm.instance.IsCanCollect = true;
    }
}
