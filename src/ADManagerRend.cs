/*
 * Relays rewarded-video requests to the ADManager singleton, which must have run its Awake before
 * ManagerShowRewardVideo is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADManagerRend : MonoBehaviour
{
    public static ADManagerRend instance;

    private void Awake()
    {
        instance = this;
    }


    private void Start()
    {
      
    }

    /// <summary>
    /// 检测是否有广告播放
    /// </summary>
    /// 
    public void ManagerShowRewardVideo()
    {
        ADManager.instance.ShowRewardVideo();
    }
}
