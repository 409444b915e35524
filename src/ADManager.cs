/*
 * Shows banner, interstitial and rewarded-video ads through either the Chartboost SDK or Google
 * Mobile Ads, with the network picked separately for each ad type by the three AdPlatform fields.
 * Awake publishes the static instance and fills the ad unit ids. Start then runs InitAd, which
 * caches the first interstitial and rewarded video and subscribes to Chartboost's static reward
 * callbacks; OnDestroy removes those subscriptions. Each Show method checks availability, shows
 * the ad and at once requests the next ad of that type. A PlayerPrefs flag, set by ClearAds and
 * read by IsNoAd, blocks banners and interstitials but not rewarded videos, whose completion adds
 * coins through DataManager.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;


/// <summary>
/// Parameterless callback type used by del_RewardVideoLoaded.
/// </summary>
public delegate void MyDelegate();
public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever ADManager woke last; ADManagerRend reaches the
    /// manager through it.
    /// </summary>
    public static ADManager instance;

    /// <summary>
    /// Raised when Chartboost finishes caching a rewarded video; InitAd adds an empty handler so
    /// invoking it never finds the event null.
    /// </summary>
    public event MyDelegate del_RewardVideoLoaded;

    public AdPlatform bannerPlatform;
    public AdPlatform interstitialPlatform;

    /// <summary>
    /// Rewarded video defaults to Chartboost. With Google selected, InitAd, HasRewardVideo and
    /// ShowRewardVideo take no ad action, so HasRewardVideo returns false and ShowRewardVideo
    /// returns early.
    /// </summary>
    public AdPlatform rewardVideoPlatform = AdPlatform.Chartboost;

    private void Awake()
    {
        // The ids are assigned here because Awake runs before Start, and Start's InitAd can call
        // RequestInterstitial, which reads them.
        instance = this;
        android_bannerId = "YOUR_ANDROID_BANNER_ID";
        android_interstitialId = "YOUR_ANDROID_INTERSTITIAL_ID";
        ios_bannerId = "YOUR_IOS_BANNER_ID";
        ios_interstitialId = "YOUR_IOS_INTERSTITIAL_ID";
    }


    public void Start()
    {
        InitAd();
    }

    private void InitAd()
    {


        // The no-ads flag gates only interstitial caching; the rewarded video below is cached
        // either way, so rewards keep working after ClearAds.
        if (!IsNoAd())
        {
            switch (interstitialPlatform)
            {
                case AdPlatform.Chartboost:
                    ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.MainMenu);

                    break;
                case AdPlatform.Google:
                    RequestInterstitial();
                    break;
            }
        }

        switch (rewardVideoPlatform)
        {
            case AdPlatform.Chartboost:
                
                // Starts the first rewarded-video load for MainMenu; ShowRewardVideo re-caches the
                // same location after each show.
                ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.MainMenu);
                // Chartboost's events are static, so these handlers stay attached until OnDestroy
                // removes them.
                ChartboostSDK.Chartboost.didCacheRewardedVideo += OnChartboostRewardVideoLoaded;
                ChartboostSDK.Chartboost.didCompleteRewardedVideo += OnRewardUser;
                break;
            case AdPlatform.Google:
                break;
        }
        // The empty handler keeps del_RewardVideoLoaded non-null, since
        // OnChartboostRewardVideoLoaded invokes it without a null check.
        del_RewardVideoLoaded += EventInit;

    }


    private void EventInit() { }

    private void OnDestroy()
    {
        // Mirrors the subscriptions in InitAd, so the static Chartboost events stop calling into
        // this component once it is destroyed.
        ChartboostSDK.Chartboost.didCacheRewardedVideo -= OnChartboostRewardVideoLoaded;
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= OnRewardUser;
    }

    /// <summary>
    /// 激励视频缓存完成回调
    /// </summary>
    /// <param name="location"></param>
    private void OnChartboostRewardVideoLoaded(ChartboostSDK.CBLocation location)
    {
        del_RewardVideoLoaded();
    }
    /// <summary>
    /// 数据层奖励
    /// </summary>
    /// <param name="location"></param>
    /// <param name="coin"></param>
    private void OnRewardUser(ChartboostSDK.CBLocation location, int coin)
    {

      
        
            // Plays the coin-collect animation from Vector3.one toward (1, 3.5, 1), which is (1,
            // 3, 1) plus half of Vector3.up, passing 8 as the last argument.
            AnimTool.instance.CoinCollect2(
           Vector3.one, new Vector3(1f, 3f, 1f) + Vector3.up * 0.5f, 8);
            // The reward is a fixed 10000 coins; the TotalCoins setter saves the new total to
            // PlayerPrefs and raises DataManager's coin-update event.
            DataManager.Instance().TotalCoins += 10000;
    
    }
    /// <summary>
    /// 检测激励模式
    /// </summary>
    public void ShowRewardVideo()
    {

        Debug.Log("我打印出来了");
        // Returns before showing when no video is cached; with Google selected this happens on
        // every call, because HasRewardVideo returns false there.
        if (!HasRewardVideo()) return;

        switch (rewardVideoPlatform)
        {
            case AdPlatform.Chartboost:
                ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.MainMenu);

                // Requests the next video right after showing, so a later call can find one ready
                // once Chartboost finishes caching it.
                ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.MainMenu);
                break;
            case AdPlatform.Google:
                break;
        }
        
        Debug.Log("我被你打印出来了");
    }

    public void ShowInterstitial()
    {
        Debug.Log("我进来了我在播放");
        // Nothing is shown if no interstitial is ready or the no-ads flag is set; the log line
        // above runs in every case.
        if (!HasInterstitial() || IsNoAd()) return;
        switch (interstitialPlatform)
        {
            case AdPlatform.Chartboost:
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.MainMenu);
                // As with rewarded video, a new interstitial is cached immediately after showing.
                ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.MainMenu);
                break;

            case AdPlatform.Google:
                interstitial.Show();
                // Replaces the interstitial field with a new, still-loading InterstitialAd.
                RequestInterstitial();
                break;
        }
    }


    /// <summary>
    /// 载入Banner广告
    /// </summary>
    public void ShowBanner()
    {
        // Banners are skipped entirely while the no-ads flag is set; the Chartboost case below
        // creates no banner.
        if (IsNoAd()) return;

        switch (bannerPlatform)
        {
            case AdPlatform.Chartboost:
                break;
            case AdPlatform.Google:
                RequestBanner();
                break;
        }
    }

    /// <summary>
    /// 检测是否有插页广告
    /// </summary>
    /// <returns></returns>
    public bool HasInterstitial()
    {

        switch (interstitialPlatform)
        {
            case AdPlatform.Chartboost:
                return ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.MainMenu);
            case AdPlatform.Google:
                // A Google interstitial counts as ready only after its load finishes; before the
                // first RequestInterstitial the field is null and this returns false.
                return interstitial != null && interstitial.IsLoaded();
        }
        // Reached only for AdPlatform values without a case above.
        return false;
    }

    /// <summary>
    /// 检测是否有激励视频
    /// </summary>
    /// <returns></returns>
    public bool HasRewardVideo()
    {
        bool val = false;
        // Only Chartboost can report a cached video; val stays false for Google and for any other
        // platform value.
        switch (rewardVideoPlatform)
        {
            case AdPlatform.Chartboost:

                val = ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.MainMenu);
                break;
            case AdPlatform.Google:
                Debug.Log("www");

                break;
        }
        Debug.Log(val);
        return val;
    }



    /// <summary>
    /// 检测无广告
    /// </summary>
    /// <returns></returns>
    public bool IsNoAd()
    {
        // A missing key reads as 0, so ads show until ClearAds stores 1.
        return PlayerPrefs.GetInt("isNoAd", 0) == 1 ? true : false;
    }

    public void ClearAds()
    {
        // The flag persists across launches, so IsNoAd keeps blocking banners and interstitials
        // after a restart; the ad objects below are destroyed for the current session.
        PlayerPrefs.SetInt("isNoAd", 1);
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        if (interstitial != null)
        {
            interstitial.Destroy();
        }
    }

    #region Google

    public BannerView bannerView;
    public InterstitialAd interstitial;

    private string android_bannerId;
    private string android_interstitialId;
    private string ios_bannerId;
    private string ios_interstitialId;

    /// <summary>
    /// Every banner and interstitial load gets a freshly built request with the same keyword,
    /// targeting and extra values.
    /// </summary>
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
                .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }


    void RequestBanner()
    {
        string adUnitId = android_bannerId;

        // Only one banner view is kept: an earlier one is destroyed before the field is replaced,
        // so repeated ShowBanner calls do not stack banners.
        if (bannerView != null) bannerView.Destroy();

        // Creates a SmartBanner at the bottom of the screen. Loading is asynchronous, and its
        // outcome arrives through the handlers registered next.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdOpening += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
    }


    void RequestInterstitial()
    {
        string adUnitId = android_interstitialId;

        // Same replace-then-load pattern as RequestBanner, so at most one InterstitialAd is held.
        if (interstitial != null) interstitial.Destroy();

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
        this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        this.interstitial.OnAdOpening += HandleInterstitialOpened;

        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        this.interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // The load completes later; until then HasInterstitial returns false for Google because
        // IsLoaded is false.
        interstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// This and the following handlers only print the event name to the Unity console, plus the
    /// error message when a load fails.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");

    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }


    #endregion
}
