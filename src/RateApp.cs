/*
 * Runs a two-step rating prompt: a local star form, and, for ratings of four or more, a second
 * form that sends the player to the app's store page. Start hides the whole object and wires the
 * buttons once. OpenLocalRateForm shows the form, resets the stars and rebinds their clicks.
 * RateStarsNum records the choice and unlocks submit, and ConfirmLocalRate picks the next form.
 * Choosing to rate opens the store link, sets the IsRated flag in PlayerPrefs, and on Google or
 * Amazon billing builds also opens the matching store, while every close path hides the whole
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateApp : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened instance; other scripts reach
    /// the prompt through it.
    /// </summary>
    public static RateApp instance;
    
    /// <summary>
    /// Rating picked on the stars, starting at 1; it keeps its last value between openings until a
    /// star is pressed again.
    /// </summary>
    private int rateStarNum = 0;

    

    public GameObject localRateForm;
    public Button submitButton, noThanks;
    public GameObject rateStars;

    public GameObject subForm;
    public Button declineButton, rateInGooglePlayButton;

    private string GameUrl = "https://play.google.com/store/apps/details?id=com.examplegames.slots";

    /// <summary>
    /// Stored as 1 or 0 under the "IsRated" key; a missing key reads as 0, so a fresh install
    /// reports false.
    /// </summary>
    public bool IsRated
    {
        get
        {
            return PlayerPrefs.GetInt("IsRated") == 1;
        }
        set 
        {
            if (value)
                PlayerPrefs.SetInt("IsRated", 1);
            else
                PlayerPrefs.SetInt("IsRated", 0);
        }
    }

    void Awake()
    {
        instance = this;
        GameUrl = "market://details?id=com.examplegames.slots";
    }

    void Start()
    {
        // Hides the prompt until OpenLocalRateForm is called; Init still runs in this same call,
        // so the listeners are attached once per component.
        this.gameObject.SetActive(false);
        Init();
    }

    /// <summary>
    /// Listeners are only ever added here, so a second call would make each button fire its handler
    /// twice.
    /// </summary>
    void Init()
    {
        submitButton.onClick.AddListener(() =>
        {
            ConfirmLocalRate();
        });
        noThanks.onClick.AddListener(() =>
        {
            CloseLocalRateForm();
            this.gameObject.SetActive(false);
        });
        declineButton.onClick.AddListener(() =>
        {
            CloseGooglePlayRateForm();
            this.gameObject.SetActive(false);
        });
        rateInGooglePlayButton.onClick.AddListener(() =>
        {
            RateAppInGooglePlay();
        });
    }

    public void OpenLocalRateForm()
    {
        this.gameObject.SetActive(true);

        localRateForm.SetActive(true);

        // Submit stays unclickable until RateStarsNum enables it, so the form can't be submitted
        // without a star chosen.
        submitButton.GetComponent<Image>().color = Color.white;
        submitButton.enabled = false;

        
        // Greys every Image under rateStars, clearing the highlight left from an earlier rating.
        foreach (var item in rateStars.GetComponentsInChildren<Image>())
        {
            item.color = Color.grey;
        }

        // Old listeners are removed first, so reopening the form doesn't stack handlers on each
        // star.
        for (int i = 0; i < rateStars.GetComponentsInChildren<Button>().Length; i++)
        {
            // Copies i so each lambda keeps its own index; capturing i itself would give every
            // star the value i has after the loop ends.
            int temp = i;
            rateStars.GetComponentsInChildren<Button>()[i].onClick.RemoveAllListeners();
            rateStars.GetComponentsInChildren<Button>()[i].onClick.AddListener(() =>
            {
                // Button index 0 gives rating 1, so the fourth star found gives 4.
                RateStarsNum(temp + 1);
            });
        }

        submitButton.GetComponent<Image>().color = Color.gray;
        submitButton.enabled = false;

        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/panelShow", false);
    }

    void RateStarsNum(int num)
    {
        rateStarNum = num;
        submitButton.GetComponent<Image>().color = Color.white;
        submitButton.enabled = true;
        
        // Colors the first five Images under rateStars: with num = 3, indexes 0–2 turn yellow and
        // 3–4 grey; fewer than five Images would throw.
        for (int i = 0; i < 5; i++)
        {
            if (i < num)
            {
                rateStars.GetComponentsInChildren<Image>()[i].color = Color.yellow;
            }
            else
            {
                rateStars.GetComponentsInChildren<Image>()[i].color = Color.grey;
            }
        }
    }

    void ConfirmLocalRate()
    {
        CloseLocalRateForm();
        // Only a rating of 4 or more leads to the store prompt; lower ratings just close
        // everything.
        if (rateStarNum >= 4)
        {
            OpenGooglePlayRateForm();
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void CloseLocalRateForm()
    {
        localRateForm.SetActive(false);
    }

    void OpenGooglePlayRateForm()
    {
        subForm.SetActive(true);
    }

    void RateAppInGooglePlay()
    {
        CloseGooglePlayRateForm();
        Application.OpenURL(GameUrl);
        // The flag is set as soon as the link is opened; nothing here checks that a review was
        // posted.
        IsRated = true;

        if (UnityIAPManager.Instance().IsGoogleIAP())
        {
            RateUs();
        }

        if (UnityIAPManager.Instance().IsAmzIAP())
        {
            Application.OpenURL("amzn://apps/android?p=" + Application.identifier);
        }
    }

    void CloseGooglePlayRateForm()
    {
        subForm.SetActive(false);
        // Also hides the whole prompt, so the decline and rate paths both end with the object
        // inactive.
        this.gameObject.SetActive(false);
    }

    public void RateUs(string marketPkg = "com.android.vending")
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));

            AndroidJavaClass jc = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + Application.identifier);
            intentObject.Call<AndroidJavaObject>("setData", jo);
            intentObject.Call<AndroidJavaObject>("setPackage", marketPkg);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }
}
