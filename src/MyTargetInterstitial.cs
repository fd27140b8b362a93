/*
 * Drives myTarget interstitials through the provider's catcher stream of ad type and status pairs.
 * Init filters image events. Failed re-caches after ten seconds, Loaded sets available, and
 * Started and Closed are copied into _status. Clicked, Failed, Finished, Closed and Loaded are
 * forwarded to analytics under "My Target", outside AnalyticsEvent's Failed filter. Show sets
 * Pending, displays the ad, clears available and caches the next ad at once.
 */
using System;
using newAdsManager;
using UniRx;
using UnityEngine;

public class MyTargetInterstitial : Interstitial
{
    #region Overrides of AdFeature

    MyTargetProvider provider;
    public override void Init()
    {
        provider = parent as MyTargetProvider;
        provider.catcher.stream.Filter(val=>val.Item1 == AdFeatureType.Image && val.Item2 == AdFeatureStatus.Failed)
            .Listen(val =>
            {
                Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_ => Download());
            });
        
        provider.catcher.stream.Filter(val=>val.Item1 == AdFeatureType.Image && val.Item2 == AdFeatureStatus.Loaded)
            .Listen(val => {
                available.value = true;
            });

        provider.catcher.stream.Filter(val=>val.Item1 == AdFeatureType.Image && (val.Item2 == AdFeatureStatus.Started || val.Item2 == AdFeatureStatus.Closed))
            .Listen(val => {
                this._status.value = val.Item2;
            });
        
        CatchAnalitycs(AdFeatureType.Image, AdFeatureStatus.Clicked);
        CatchAnalitycs(AdFeatureType.Image, AdFeatureStatus.Failed);
        CatchAnalitycs(AdFeatureType.Image, AdFeatureStatus.Finished);
        CatchAnalitycs(AdFeatureType.Image, AdFeatureStatus.Closed);
        CatchAnalitycs(AdFeatureType.Image, AdFeatureStatus.Loaded);
        
        
        // This is the first cache request; later ones come from Show and from the failure timer.
        Download();
    }

    /// <summary>
    /// Each call adds a new listener, so passing the same type and status pair twice would send
    /// every matching event to analytics twice.
    /// </summary>
    private void CatchAnalitycs( AdFeatureType adFeatureType, AdFeatureStatus adFeatureStatus )
    {
        provider.catcher.stream.Filter(val=>val.Item1 == adFeatureType && val.Item2 == adFeatureStatus)
            .Listen(val =>
            {
                AdsManager.AnalyticsStream.Send( new Tuple<string, AdFeatureType, AdFeatureStatus>( "My Target", adFeatureType, adFeatureStatus ));

            });
    }

    public override void CheckAvailability()
    {
        
    }

    #endregion

    #region Implementation of Interstitial

    public override void Download()
    {
        provider.catcher.CacheInterstitial();
    }

    public override bool clickDetectionSupported => true;
    public override bool startedSupported => true;


    public override void Show()
    {
        // Set before showing so that status waits for the Started or Closed that the catcher
        // reports for this show.
        this._status.value = AdFeatureStatus.Pending;
        provider.catcher.ShowInterstitial();
        available.value = false;
        Download();
    }

    #endregion

}
