/*
 * Triggers interstitial ads on the ADManager attached to the same GameObject, either directly or
 * after a short delay with a one-in-three chance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADmanagerManager : MonoBehaviour
{
    public static ADmanagerManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {

    }


    public void Invos()
    {
        GetComponent<ADManager>().ShowInterstitial();
    }

    public void Invokesss()
    {
        // Invoke looks the method up by name, so the string must match PlayShowInterstitial
        // exactly.
        Invoke("PlayShowInterstitial", 0.01f);
        Debug.Log("我是0.1f加载");
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound and returns 0, 1 or 2, so the
    /// interstitial is attempted on one call in three.
    /// </summary>
    public void PlayShowInterstitial()
    {
        Debug.Log("我是PlayShowInterstitial");
        //当随机到2时次弹出广告
        if (UnityEngine.Random.Range(0, 3) == 2)
        {

            GetComponent<ADManager>().ShowInterstitial();
        }
    }
    void Update()
    {

    }
}
