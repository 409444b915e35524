using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pay-table row, found by UIPayTable under its payPanel. Its children: "Card", an Image for
/// the symbol (imgCard), and "Pay", a Text for the multiples (txtPay).
/// </summary>
public class PayInfo : MonoBehaviour
{
    public Image imgCard;
    public Text txtPay;

    /// <summary>
    /// Shows the symbol and what 5, 4, 3 of it pay ("5 - 200, 4 - 50, 3 - 10"); zero entries and
    /// a null array show none.
    /// </summary>
    public void SetCardPay(Sprite card, int[] multiples)
    {
        imgCard.sprite = card;
        txtPay.text = "";
        if (multiples == null)
        {
            return;
        }
        // Entries past index 2 would be six of a kind or more, which five reels cannot show.
        for (int i = System.Math.Min(multiples.Length, 3) - 1; i >= 0; i--)
        {
            if (multiples[i] > 0)
            {
                txtPay.text += (txtPay.text.Length > 0 ? ", " : "") + (i + 3) + " - " + multiples[i];
            }
        }
    }
}
