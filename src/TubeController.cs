/*
 * Drives two side lights and a free-spin background for the current machine. The lights blink when
 * processing ends with a win and stop when a new spin starts, through handlers added to
 * MachineController events in Start and removed in OnDestroy. CheckFreeSpinBg cross-fades the
 * background and switches music as free spins begin or run out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TubeController : MonoBehaviour {

    MachineController MC;

    public GameObject LeftLight;
    public GameObject RightLight;
    public Image imgFreeSpinBg;

    public static TubeController instance;
	void Awake () {
        instance = this;
	}

    void Start()
    {
        // Requires MachineController.curMachine to be set when Start runs; the same reference is
        // used to unsubscribe in OnDestroy.
        MC = MachineController.curMachine;
        MC.Dele_Processing += StartBlink;
        MC.Dele_OnSpinStart += StopBlink;
        if (imgFreeSpinBg != null)
        {
            imgFreeSpinBg.DOFade(0, 0.1f);
            // Completing the fade at once makes the background start fully transparent, so
            // CheckFreeSpinBg sees alpha 0.
            imgFreeSpinBg.DOComplete();
        }
        
    }

    public void CheckFreeSpinBg()
    {
        if (MachineController.curMachine.FreeSpinTime > 0)
        {
            if (imgFreeSpinBg != null)
            {
                // The alpha checks are exact, so nothing happens while a two-second fade is in
                // progress, and repeated calls do not restart the fade or the music.
                if (imgFreeSpinBg.color.a == 0)
                {
                    imgFreeSpinBg.DOFade(1, 2f);
                    AudioManager.Instance().PlayMusicFromRes("Sound/Bgm/freeSpinBg",true);
                }
                
            }
        }
        else
        {
            if (imgFreeSpinBg != null)
            {
                if (imgFreeSpinBg.color.a == 1)
                {
                    imgFreeSpinBg.DOFade(0, 2f);
                    AudioManager.Instance().PlayMusic(MachineController.curMachine.BGM, false);
                }
            }
        }
    }

    void StartBlink()
    {
        if (MC.WinCoinsNow > 0)
        {
            LeftLight.GetComponent<LightScript>().SetBlink(true);
            RightLight.GetComponent<LightScript>().SetBlink(true);
        }
    }

    void StopBlink()
    {
        LeftLight.GetComponent<LightScript>().SetBlink(false);
        RightLight.GetComponent<LightScript>().SetBlink(false);
    }

    void OnDestroy()
    {
        MC.Dele_Processing -= StartBlink;
        MC.Dele_OnSpinStart -= StopBlink;
    }

}
