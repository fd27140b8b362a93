/*
 * Drives one Vungle placement as a video interstitial. Init subscribes to Vungle's static
 * playable, start and finish events, turns them into the feature's available flag, status and
 * analytics, and requests the first ad. Each failed load and each finished ad leads to another
 * load request. Show marks the feature pending and unavailable until the events answer.
 */
using System;
using newAdsManager;
using UniRx;

public class VungleVideoFeature : VideoInterstitial
{
    private string placement;

    #region Implementation of AdFeature

    public override void Init()
    {
        placement = Params.Resolve("vungle_placement_"+Platform.PlatformString());
        // Vungle's events are static and name the placement, so each handler checks it.
        Vungle.adPlayableEvent += (id, playable) =>
        {
            if (id != placement)
                return;
            available.value = playable;
            AnalyticsEvent( AdFeatureType.Video, playable ? AdFeatureStatus.Loaded : AdFeatureStatus.Failed );
            // A failed load is retried every ten seconds.
            if (!playable)
                Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(l => Download());
        };

        Vungle.onAdStartedEvent += id =>
        {
            if (id != placement)
                return;
            this._status.value = AdFeatureStatus.Started;
            AnalyticsEvent( AdFeatureType.Video, AdFeatureStatus.Started );
        };

        Vungle.onAdFinishedEvent += (id, args) =>
        {
            if (id != placement)
                return;
            if (args.WasCallToActionClicked)
                AnalyticsEvent( AdFeatureType.Video, AdFeatureStatus.Clicked );
            // A full view ends Finished and any other view ends Skipped, and a click is reported
            // separately just before.
            this._status.value = args.IsCompletedView ? AdFeatureStatus.Finished : AdFeatureStatus.Skipped;
            AnalyticsEvent( AdFeatureType.Video, this._status.value );
            // The next video is requested once this one is over.
            Download();
        };

        Download();
    }

    public override void CheckAvailability()
    {
        available.value = Vungle.isAdvertAvailable(placement);
    }

    #endregion

    #region Implementation of VideoInterstitial

    public override void Download()
    {
        Vungle.loadAd(placement);
    }

    public override void Show()
    {
        this._status.value = AdFeatureStatus.Pending;
        // The flag is cleared at once so the ad is not offered twice while it plays, and
        // CheckAvailability or a later playable event sets it again.
        available.value = false;
        Vungle.playAd(placement);
    }

    public override bool clickDetectionSupported => true;
    public override bool startedSupported => true;

    #endregion
}
