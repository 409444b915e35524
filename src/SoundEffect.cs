/*
 * Plays a clip through AudioManager after delayTime, either each time the object is enabled or on
 * each click of the first Button found in its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundEffect : MonoBehaviour {

    public enum PlayType
    {
        onEnable,
        onClick,
    }
    public AudioClip clip;
    public float delayTime;
    public PlayType playType;


    private void OnEnable()
    {
        if(playType == PlayType.onEnable)
        {
            Invoke("PlayClip", delayTime);
        }
    }

    // Use this for initialization
    void Start () {
		// Any type other than onEnable hooks the button. If no button is found, it only logs an
		// error.
		if(playType != PlayType.onEnable)
        {
            Button button = GetComponentInChildren<Button>();
            if(button != null)
            {
                button.onClick.AddListener(() =>
                {
                    Invoke("PlayClip", delayTime);
                });
            }
            else
            {
                Debug.LogError("not find button!");
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayClip()
    {
        if (clip != null)
        {
            AudioManager.Instance().PlayEffect(clip);
        }
    }
}
