/*
 * Builds one slice of a bonus wheel. It scales small values by player level and writes the value
 * label. From its ID and the slice count in the parent AllBigBonus, it sets the slice's angle, its
 * position on the circle and its rotation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ABigBonus : MonoBehaviour
{
    public int bonusID;

    public int bonusValue;

    public int bonusAngel;

    private Text bonusTxt;

    // Start is called before the first frame update
    void Start()
    {
        InitGame();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitGame()
    {
        if (bonusValue < 10)
        {
            // Only values under 10 are scaled by level. For example, PlayerLevel 25 gives 25/10+1
            // = 3, so 5 becomes 15.
            bonusValue = (DataManager.Instance().PlayerLevel / 10 + 1)* bonusValue;
        }
        // Relies on the parent's Awake having already filled the list, since Awake runs before
        // this Start.
        int totalBonus = GetComponentInParent<AllBigBonus>().allBigBonusList.Count;

        int radi = GetComponentInParent<AllBigBonus>().radius;

        bonusTxt = GetComponent<Text>();

        bonusTxt.text = bonusValue.ToString("n0");
        if (bonusValue < 500)
        {
            bonusTxt.text = "X" + bonusValue.ToString("n0");
        }

        // Integer math centres the slice in its sector. With 8 slices, ID 2 gets 2*360/8 + 180/8 =
        // 90 + 22 = 112 degrees. AllBigBonus.SpinBonus aims the wheel from this value.
        bonusAngel = bonusID * 360 / totalBonus + 180 / totalBonus;

        transform.localPosition = new Vector3(Mathf.Cos(bonusAngel / 180.0f * Mathf.PI) * radi
            , Mathf.Sin(bonusAngel / 180.0f * Mathf.PI) * radi, 0);

        transform.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, bonusAngel);

    }
}
