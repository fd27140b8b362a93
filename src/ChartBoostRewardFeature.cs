/*
 * Serves Chartboost rewarded videos at the default location. Caching sets available, and display,
 * completion and close set _status to Started, Finished and Closed, each also sent to analytics.
 * Init requests the first video. After that, the manager polls hasRewardedVideo to refresh
 * availability, and Download is empty because loading is left to the SDK.
 */
using ChartboostSDK;
using newAdsManager;
using UnityEngine;

public class ChartBoostRewardFeature : RewarderVideo
{
    #region Implementation of AdFeature

    public override void Init()
    {
        Chartboost.didCacheRewardedVideo += s =>
        {
            AnalyticsEvent( AdFeatureType.RewardedVideo, AdFeatureStatus.Loaded );
            available.value = true;
        };
        
        
        Chartboost.didDisplayRewardedVideo += s =>
        {
            AnalyticsEvent( AdFeatureType.RewardedVideo, AdFeatureStatus.Started );
            this._status.value = AdFeatureStatus.Started;
        };
        
        
        Chartboost.didCompleteRewardedVideo += (s, s1) =>
        {
            this._status.value = AdFeatureStatus.Finished;

            AnalyticsEvent( AdFeatureType.RewardedVideo, AdFeatureStatus.Finished  );
        };
        
        
        Chartboost.didCloseRewardedVideo += s =>
        {
            this._status.value = AdFeatureStatus.Closed;
            AnalyticsEvent( AdFeatureType.RewardedVideo, AdFeatureStatus.Closed );

        }; 
        
        
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }

    public override void CheckAvailability()
    {
        // Show leaves available set, so this poll, run by the manager's timer, is what can clear
        // it once the cached video is used.
        available.value = Chartboost.hasRewardedVideo(CBLocation.Default);
    }

    #endregion

    #region Implementation of RewarderVideo

    public override void Show()
    {
        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    public override void Download()
    {
        //do nothing
    }

    public override bool startedSupported => true;

    #endregion
}
