/*
 * Opens the quick bonus chest panel with a sound. When the panel is done, it hides the panel and
 * moves the parent SpecialRewardController on to its jackpot stage.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class BonusController : MonoBehaviour
{
    public GameObject QuickBonus;
    public void ShowBonus()
    {
        QuickBonus.SetActive(true);
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/fastBonus", false);
    }

    public void CloseAll()
    {
        QuickBonus.SetActive(false);
        // Needs a SpecialRewardController above this object.
        GetComponentInParent<SpecialRewardController>().NextSpecialState((int)SepcialRewardState.Jackpot);
    }
}
