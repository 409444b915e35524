/*
 * Toggles one audio setting, sound or music, from a UI button and keeps the button's sprite in
 * step with it. The private ButtonSwitch property sends reads and writes to the matching switch on
 * the AudioManager singleton, so the setting itself lives there and not on the button. Start shows
 * the stored state, and each mouse press flips both the sprite and the setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButtonScript : MonoBehaviour
{
    public enum ButtonType
    {
        Sound, Music
    }

    public ButtonType Button;
    public Sprite ButtonOn;
    public Sprite ButtonOff;

    private bool ButtonSwitch
    {
        get
        {            
            if (Button == ButtonType.Music)
            {
                return AudioManager.Instance().MusicSwitch;
            }
            else
            {
                // Any value other than Music, which here can only be Sound, maps to SoundSwitch.
                return AudioManager.Instance().SoundSwitch;
            }
        }
        set
        {
            if (Button == ButtonType.Music)
            {
                AudioManager.Instance().MusicSwitch = value;
            }
            else
            {
                AudioManager.Instance().SoundSwitch = value;
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        InitButon();
    }

    private void InitButon()
    {
        if (ButtonSwitch)
        {
            GetComponent<Image>().sprite = ButtonOn;
        }
        else
        {
            GetComponent<Image>().sprite = ButtonOff;
        }
    }

    // 鼠标左键按下时发生
    private void OnMouseDown()
    {

        if (ButtonSwitch)
        {
            GetComponent<Image>().sprite = ButtonOff;
            ButtonSwitch = false;
        }
        else
        {
            GetComponent<Image>().sprite = ButtonOn;
            ButtonSwitch = true;
        }
    }

}
