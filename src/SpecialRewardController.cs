/*
 * Plays the special rewards after a spin in a fixed order: quick bonus, then jackpot, then scroll,
 * then end. Each stage opens only if the machine's win results contain its card type; otherwise it
 * skips ahead. The shown stage's script calls NextSpecialState when it is done. The end stage
 * hides the mask and calls MachineController.NextState.
 */
using UnityEngine;
using UnityEngine.UI;
public enum SepcialRewardState
{
    Jackpot,
    Scroll,
    End
}
public class SpecialRewardController : MonoBehaviour
{
    public GameObject Mask;
    private MachineController MC;
    public BonusController BC;
    public GameObject Jackpot;
    public ExtraBonus scroll;
    private void Start()
    {
        MC = MachineController.curMachine;
    }
    /// <summary>
    /// Returns true on the first result of that type, and false for an empty list.
    /// </summary>
    private bool CheckReward(CardType ct)
    {
        foreach (var item in MC.WinResultList)
        {
            if (item.WinType == ct)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Entry point: the mask stays up until EndSpecailState runs.
    /// </summary>
    public void StartSpecailState()
    {
        Mask.SetActive(true);
        if (CheckReward(CardType.Bonus))
        {
            BC.ShowBonus();
        }
        else
        {
            NextSpecialState((int)SepcialRewardState.Jackpot);
        }
    }
    private void ShowJackpot()
    {
        if (CheckReward(CardType.Jackpot))
        {
            Jackpot.SetActive(true);
        }
        else
        {
            NextSpecialState((int)SepcialRewardState.Scroll);
        }
    }
    private void ShowScroll()
    {
        if (CheckReward(CardType.Scroll))
        {
            // The scroll stage continues through ExtraBonus.ARoundEnd.
            scroll.ARoundEnd();
        }
        else
        {
            NextSpecialState((int)SepcialRewardState.End);
        }
    }

    public void EndSpecailState()
    {
        Mask.SetActive(false);
        MC.NextState();
    }

    public void NextSpecialState(int state)//0-jackpot  1-scroll
    {
        // Takes the enum's int value. Any other number does nothing, leaving the mask up.
        switch (state)
        {
            case (int)SepcialRewardState.Jackpot:
                ShowJackpot();
                break;
            case (int)SepcialRewardState.Scroll:
                ShowScroll();
                break;
            case (int)SepcialRewardState.End:
                EndSpecailState();
                break;
            default:
                break;
        }
    }

}
