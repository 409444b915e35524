/*
 * Pulses an Image's alpha between MinLitgt and MaxLight with chained DOTween fades. Blinking
 * starts on enable when PlayAwake is set, or when SetBlink is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LightScript : MonoBehaviour {

    public float BlinkOneTime = 0.5f;
    public bool PlayAwake;
    public float MinLitgt;
    public float MaxLight = 1;
    public Ease ShowEase = Ease.Flash;
    Image image;

    bool _keepBlinking;
    bool _isLight;


    void Awake()
    {
        image = GetComponent<Image>();
    }

    void OnEnable()
    {
        if (PlayAwake)
        {
            SetBlink(true);
        }
    }

    /// <summary>
    /// Each fade's OnComplete calls Blink again. After blinking is switched off, a lit image still
    /// fades once to MinLitgt and then the chain stops, so it always ends dimmed.
    /// </summary>
    void Blink()
    {
        if (!_isLight && !_keepBlinking)
        {
            return;
        }

        float toAlpha;

        if (!_isLight)
        {
            _isLight = true;
            toAlpha = MaxLight;
        }
        else
        {
            _isLight = false;
            toAlpha = MinLitgt;
        }

        image.DOFade(toAlpha, BlinkOneTime).OnComplete(Blink).SetEase(ShowEase);

    }

    public void SetBlink(bool act)
    {
        if (act)
        {
            _keepBlinking = true;
            // Ends a fade chain still running, so only one drives the alpha.
            image.DOKill();
            Blink();
        }
        else
        {
            // Only clears the flag; the fade already running finishes on its own.
            _keepBlinking = false;
        }
    }

}
