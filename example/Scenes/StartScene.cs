/*
 * Builds the first scene in code: a main camera and the ad object, both given DontDestroyObj, the
 * GameManager object with Time_Manager, and a TestTool whose TestButton calls OpenMenu and which
 * holds its own TestCamera. The ad object takes banners and interstitials from Google and rewarded
 * videos from Chartboost. StartController's object is added last of all.
 */
using UnityEngine;

/// <summary>
/// Scene 0: the persistent objects (camera, GameManager, the ad object, TestTool), then
/// StartController, which moves on to the lobby.
/// </summary>
public static class StartScene
{
    public static void Build()
    {
        GameObject camera = Kit.Node("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<DontDestroyObj>();

        GameObject manager = Kit.Node("GameManager");
        manager.AddComponent<GameManager>();
        manager.AddComponent<Time_Manager>();

        GameObject ad = Kit.Node("ADManager");
        ADManager ads = ad.AddComponent<ADManager>();
        ads.bannerPlatform = AdPlatform.Google;
        ads.interstitialPlatform = AdPlatform.Google;
        ads.rewardVideoPlatform = AdPlatform.Chartboost;
        ad.AddComponent<ADmanagerManager>();
        ad.AddComponent<ADManagerRend>();
        ad.AddComponent<DontDestroyObj>();

        GameObject test = Kit.Obj("TestTool");
        TestTool tool = test.AddComponent<TestTool>();
        tool.TestButton = Kit.Btn("TestButton", test, tool.OpenMenu).gameObject;
        tool.TestCamera = Kit.Node("TestCamera", test).AddComponent<Camera>();

        Kit.Node("StartController").AddComponent<StartController>();
    }
}
