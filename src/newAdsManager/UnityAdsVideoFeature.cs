using newAdsManager;
using UnityEngine.Advertisements;

public class UnityAdsVideoFeature : VideoInterstitial
{
    private string placement;

    #region Implementation of AdFeature

    public override void Init()
    {
        placement = Params.Resolve("unityads_video_placement");
    }

    public override void CheckAvailability()
    {
        // Polled; readiness is the only load signal, so every poll without a ready ad counts as a
        // failure, which AnalyticsEvent reports once until the next success.
        bool ready = Advertisement.IsReady(placement);
        if (!ready)
            AnalyticsEvent( AdFeatureType.Video, AdFeatureStatus.Failed );
        else if (!available.value)
            AnalyticsEvent( AdFeatureType.Video, AdFeatureStatus.Loaded );
        available.value = ready;
    }

    #endregion

    #region Implementation of VideoInterstitial

    public override void Show()
    {
        this._status.value = AdFeatureStatus.Pending;
        available.value = false;
        UnityAdsProvider.Show(placement, outcome =>
        {
            this._status.value = outcome;
            AnalyticsEvent( AdFeatureType.Video, outcome );
        });
    }

    /// <summary>
    /// Unity Ads caches by itself, so this does nothing.
    /// </summary>
    public override void Download()
    {
        //do nothing
    }

    public override bool clickDetectionSupported => false;
    public override bool startedSupported => false;

    #endregion
}
