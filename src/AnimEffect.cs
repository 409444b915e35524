using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Core;

/// <summary>
/// Plays one tween each time the object is enabled: move, scale or fade, after delayTime. The start
/// position is captured once in Awake and restored on every enable, so a replay starts from the
/// same place.
/// </summary>
public class AnimEffect : MonoBehaviour
{
    public enum animType
    {
        move,
        scale,
        fade,
    }
    public animType type;
    public float delayTime;
    public float duringTime = 0.25f;
    public Vector3 endPos;
    [Header("然后才是倍数")]
    public float startScaleRate;
    public float endScaleRate = 1;
    public bool isLoop;

    public float endAlpha = 1;

    /// <summary>
    /// Holds anchoredPosition when a RectTransform exists, otherwise localPosition. It must be read
    /// back the same way it was written.
    /// </summary>
    private Vector3 startPos;

    public Ease myEase = Ease.OutBack;

    // Use this for initialization
    void Awake()
    {
        RectTransform temp = GetComponent<RectTransform>();
        if(temp)
        {
            startPos = temp.anchoredPosition;
        }
        else
        {
            startPos = transform.localPosition;
        }
    }

    private void OnEnable()
    {
        RectTransform temp = GetComponent<RectTransform>();
        if (temp)
        {
            temp.anchoredPosition = startPos;
        }
        else
        {
            transform.localPosition = startPos;
        }
        // Started by name so that OnDisable can stop it with StopCoroutine(string).
        StartCoroutine("PlayAnim");
    }

    private void OnDisable()
    {
        StopCoroutine("PlayAnim");
        // Jumps any running tween to its end so that nothing keeps animating while disabled. A
        // looping scale reaches its OnComplete, which queues no next step while disabled.
        transform.DOComplete();
    }

    IEnumerator PlayAnim()
    {
        // Kept hidden at zero scale for the delay, so nothing shows before the animation begins.
        transform.localScale = Vector3.zero;
        if (type == animType.fade)
        {
            Image img = transform.GetComponent<Image>();
            // Completing a 0.1s fade at once sets alpha to 0 immediately, before the wait.
            img.DOFade(0, 0.1f);
            img.DOComplete();
        }
        yield return new WaitForSeconds(delayTime);
        transform.localScale = Vector3.one;
        switch (type)
        {
            case animType.move:
                RectTransform t = GetComponent<RectTransform>();
                if(t)
                {
                    t.DOAnchorPos(endPos, duringTime).SetEase(myEase);
                }
                else
                {
                    transform.DOLocalMove(endPos, duringTime).SetEase(myEase);
                }
                break;
            case animType.scale:
                // Scale starts from startScaleRate, which defaults to 0, so the object grows from
                // nothing unless it is set.
                transform.localScale = Vector3.one * startScaleRate;
                DoScale();
                break;
            case animType.fade:
                Image i = transform.GetComponent<Image>();
                i.DOFade(endAlpha, duringTime);
                break;
        }
    }

    /// <summary>
    /// Scales to endScaleRate. With isLoop set, it scales back to startScaleRate and calls itself
    /// again, which ping-pongs until the object is disabled.
    /// </summary>
    void DoScale()
    {
        transform.DOScale(Vector3.one * endScaleRate, duringTime).SetEase(myEase).OnComplete(() =>
        {
            if (isLoop && isActiveAndEnabled)
            {
                transform.DOScale(Vector3.one * startScaleRate, duringTime).SetEase(Ease.Unset).OnComplete(() =>
                {
                    if (isActiveAndEnabled)
                        DoScale();
                });
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
