/*
 * Plays the jackpot payout. On each enable, the object slides to the origin and then pays the
 * jackpot and moves the special-reward sequence on to the scroll stage. Two seconds after enable
 * it slides off to the right, and it deactivates itself 2.1 seconds after paying.
 */
using UnityEngine;
using DG.Tweening;
public class JackpotAnimaScript : MonoBehaviour
{
    private JackpotController JC;
    private MachineController MC;
    public ParticleSystem post;

    void OnEnable()
    {
        // The 0.2-second tween finishes after Start has run, so JC and MC are set by the time
        // GetReward runs.
        transform.DOLocalMove(new Vector3(0, 0, 0), 0.2f).OnComplete(GetReward);

        Invoke("Oninvok",2f);
    }
    private void Oninvok()
    {
        transform.DOLocalMove(new Vector3(1050, 0, 0), 0.1f);
    }
    void Start()
    {
        JC = JackpotController.curJackpotCtrl;
        MC = MachineController.curMachine;
    }
    private void GetReward()
    {
        // Stop then Play restarts the effect even if it is still running.
        post.Stop(true);
        post.Play(true);
        // GetJackpot is called once for each of the three totals.
        DataManager.Instance().TotalCoins += JC.GetJackpot();
        MachineController.totalWin += JC.GetJackpot();
        MC.WinCoinsNow += JC.GetJackpot();

        GetComponentInParent<SpecialRewardController>().NextSpecialState((int)SepcialRewardState.Scroll);
        Invoke("Setfalse", 2.1f);
    }
    void Setfalse()
    {
        this.gameObject.SetActive(false);
    }
}
