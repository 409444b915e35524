// Stand-in for the Chartboost plugin (ChartboostSDK), written from ADManager's calls. There is no
// ad server: each location keeps a cached flag per ad kind; cache... sets it (raising
// didCacheRewardedVideo for videos), has... reads it, show... clears it, and a shown rewarded
// video raises didCompleteRewardedVideo(location, 0).
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
    public enum CBLocation { MainMenu }

    public static class Chartboost
    {
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> rewardedVideos = new HashSet<CBLocation>();

        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            interstitials.Remove(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideos.Add(location);
            didCacheRewardedVideo?.Invoke(location);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(location);
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (rewardedVideos.Remove(location))
            {
                didCompleteRewardedVideo?.Invoke(location, 0);
            }
        }

        /// <summary>Forgets cached ads and handlers: the engine's Reset calls it with the rest of the static world.</summary>
        internal static void Clear()
        {
            interstitials.Clear();
            rewardedVideos.Clear();
            didCacheRewardedVideo = null;
            didCompleteRewardedVideo = null;
        }
    }
}
