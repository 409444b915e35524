/*
 * One card of the lucky-card gamble, showing a suit sprite taken from the panel's dictionary.
 * SetLuckyCardDir(true) hides imgBg at scale 1, and false shows imgBg at scale 1.2. RollLuckyCard
 * turns the card edge-on, switches it to the true state at that point, then rotates it back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LuckyCard : MonoBehaviour
{
    public UILuckyCardPanel.LuckyCardType cardType;
    public Image imgType;
    public Image imgBg;
    public void SetCardType(UILuckyCardPanel.LuckyCardType cardType)
    {
        this.cardType = cardType;
        imgType.sprite = UILuckyCardPanel.instance.DicType[cardType];
        SetLuckyCardDir(true);
    }

    public void SetLuckyCardDir(bool isTrue)
    {
        imgBg.gameObject.SetActive(!isTrue);
        transform.localScale = Vector3.one * (isTrue ? 1 : 1.2f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RollLuckyCard()
    {
        // At 90 degrees on Y the card is edge-on, so the image swap happens out of sight.
        transform.DORotate(new Vector3(0, 90, 0), 0.2f).OnComplete(() =>
        {
            SetLuckyCardDir(true);
            transform.DORotate(Vector3.zero, 0.2f).SetDelay(0.1f);
        });
        // Runs alongside the rotation, bringing scale 1.2 back to 1 over half a second.
        transform.DOScale(1, 0.5f);
    }
}
