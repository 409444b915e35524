/*
 * Plays the win presentation after a spin. OnSpinWinAnim is subscribed to the machine's win
 * delegate in Start and picks a tier from the ratio of win to bet. StartWinAnim starts the
 * sequence and then invokes that delegate. The coroutine shows the win amount, then a
 * five-of-a-kind banner if any win line has five or more, then each tier's animation up to the
 * chosen one. Finally it calls StartSpecailState on the machine's SRController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinAnimController : MonoBehaviour {
    public GameObject fiveKindAnim;
    public List<GameObject> winAnims;
    MachineController mc;
    int animIndex = -1;
    Vector3 startPos;
    public Text txtWin;
    public ParticleSystem psText;
    public ParticleSystem psCoin;
    // Use this for initialization
    void Start()
    {
        transform.parent.localPosition = Vector3.zero;
        mc = MachineController.curMachine;
        startPos = transform.position;
        txtWin.gameObject.SetActive(false);
        fiveKindAnim.SetActive(false);
        for (int i = 0; i < winAnims.Count; i++)
        {
            winAnims[i].SetActive(false);
        }
        transform.localPosition = Vector3.zero;
        MachineController.curMachine.Dele_OnSpinWinAnim += OnSpinWinAnim;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnSpinWinAnim()
    {
        animIndex = -1;
        // Tiers by win over bet: 8x gives 0, 15x gives 1 and 20x gives 2; for example, bet 100 and
        // win 1600 gives 1.
        if (mc.WinCoinsNow >= 8 * mc.BetCoinsNow)
        {
            animIndex =  0;
        }
        if (mc.WinCoinsNow >= 15 * mc.BetCoinsNow)
        {
            animIndex = 1;
        }
        if (mc.WinCoinsNow >= 20 * mc.BetCoinsNow)
        {
            animIndex =  2;
        }
    }

    public void StartWinAnim()
    {
        for (int i = 0; i < winAnims.Count; i++)
        {
            winAnims[i].SetActive(false);
        }
        StartCoroutine("DoStartWinAnim");
        // Invoking the machine's delegate also runs its other subscribers, such as the bottom
        // bar's win text.
        if(MachineController.curMachine.Dele_OnSpinWinAnim!=null)
        {
            MachineController.curMachine.Dele_OnSpinWinAnim();
        }
    }

    IEnumerator DoStartWinAnim()
    {
        if (mc.WinCoinsNow > 0)
        {
            MachineController.curMachine.totalWinCount++;
            ShowTextAnim();
            yield return new WaitForSeconds(1.8f);
        }
        for (int i = 0; i < mc.WinResultList.Count; i++)
        {
            // Only the first qualifying line shows the banner; the loop then breaks.
            if (mc.WinResultList[i].WinNum >= 5)
            {
                fiveKindAnim.SetActive(true);
                fiveKindAnim.transform.position = startPos +  Vector3.left * 15;
                fiveKindAnim.transform.DOMove(startPos, 0.3f);
                fiveKindAnim.transform.DOMove(startPos + Vector3.right * 15, 0.3f).SetDelay(1.4f);
                yield return new WaitForSeconds(2);
                fiveKindAnim.SetActive(false);
                AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animFiveOfKind");
                break;
            }
        }

        // Ensures at least one yield before animIndex is read. When the win is zero and no banner
        // shows, this lets the delegate call after StartCoroutine set the tier first.
        yield return new WaitForSeconds(0f);

        // Tiers play in order up to animIndex, each hiding the one before it; -1 plays none.
        for (int i = 0; i < animIndex + 1; i++)
        {
            winAnims[i].SetActive(true);
            if (i > 0)
            {
                winAnims[i - 1].SetActive(false);
            }
            if (i == 0)
            {
                psCoin.Stop();
                psCoin.Play();
                AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animCoin");
                // Tier 0 drops in at the start position from five times its scale.
                winAnims[i].transform.position = startPos;
                winAnims[i].transform.localScale = Vector3.one * 5;
                winAnims[i].transform.DOScale(1, 0.2f).OnComplete(() =>
                {
                    winAnims[i].transform.DOShakeScale(0.2f, 0.3f, 10);
                });
                winAnims[i].transform.DOMove(startPos + Vector3.right * 15, 0.3f).SetDelay(1.8f);
            }
            else if (i == 1 || i == 2)
            {
                // Tiers 1 and 2 slide in from 15 units left and leave 15 units right after 1.8s.
                winAnims[i].transform.position = startPos + Vector3.left * 15;
                winAnims[i].transform.DOMove(startPos, 0.3f).OnComplete(() =>
                {
                    winAnims[i].transform.DOShakeScale(0.2f, 0.3f, 10);
                });
                winAnims[i].transform.DOMove(startPos + Vector3.right * 15, 0.3f).SetDelay(1.8f);
                if (i == 1)
                {
                    AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animMegaWin");
                }
                else
                {
                    AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animSuperWin");
                }
            }
            

            yield return new WaitForSeconds(2);
        }
        // Hides the last tier shown, which is still active after the loop.
        if (animIndex > -1)
        {
            winAnims[animIndex].SetActive(false);
        }

        yield return new WaitForSeconds(0.5f);
        mc.SRController.StartSpecailState();
    }


    public void ShowTextAnim()
    {
        txtWin.gameObject.SetActive(true);
        // Completes any running tweens on the text before starting new ones.
        txtWin.DOComplete();
        txtWin.text = mc.WinCoinsNow.ToString("n0");
        Vector3 oldPos = txtWin.transform.position;
        txtWin.transform.position = oldPos + Vector3.up * 5;
        txtWin.transform.DOMove(oldPos, 0.3f);
        txtWin.transform.localScale = Vector3.one * 5;
        txtWin.DOFade(1, 0.1f);
        txtWin.transform.DOScale(1, 0.3f).OnComplete(() =>
        {
            if(psText)
                psText.Play();
        });
        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/animWinText");
        // Fades out after 1.3s, before the 1.8s wait in DoStartWinAnim ends.
        txtWin.DOFade(0, 0.5f).SetDelay(1.3f);
    }

}
