// Stand-in for the Chartboost SDK: caches and shows at once, answering through its static events.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum CBImpressionError { NoAdFound }

    public static class Chartboost
    {
        // A test sets this to make caching fail.
        public static bool failLoads;
        static bool autoCache, interstitialCached, rewardedCached;

        public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didClickInterstitial, didCloseInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo, didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        /// <summary>
        /// This is empty here, whereas the real SDK starts its session with these ids.
        /// </summary>
        public static void CreateWithAppId(string appId, string appSignature) { }

        public static void setAutoCacheAds(bool autoCacheAds) { autoCache = autoCacheAds; }

        public static void cacheInterstitial(CBLocation location)
        {
            interstitialCached = !failLoads;
            if (interstitialCached) didCacheInterstitial?.Invoke(location);
            else didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
        }

        public static bool hasInterstitial(CBLocation location) { return interstitialCached; }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitialCached) return;
            interstitialCached = false;
            Debug.Log("ad shown: chartboost interstitial");
            didDisplayInterstitial?.Invoke(location);
            // Display and close come at once here, but the real SDK closes only when the player
            // dismisses the ad.
            didCloseInterstitial?.Invoke(location);
            if (autoCache) cacheInterstitial(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedCached = !failLoads;
            // A failed cache raises no event here, unlike the real SDK, which raises
            // didFailToLoadRewardedVideo.
            if (rewardedCached) didCacheRewardedVideo?.Invoke(location);
        }

        public static bool hasRewardedVideo(CBLocation location) { return rewardedCached; }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedCached) return;
            rewardedCached = false;
            Debug.Log("ad shown: chartboost rewarded video");
            didDisplayRewardedVideo?.Invoke(location);
            didCompleteRewardedVideo?.Invoke(location, 1);
            didCloseRewardedVideo?.Invoke(location);
            if (autoCache) cacheRewardedVideo(location);
        }
    }
}
