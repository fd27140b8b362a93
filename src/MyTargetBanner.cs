/*
 * Drives a myTarget banner through the provider's catcher, whose stream carries pairs of ad type
 * and status. Init filters that stream for banner events. Loaded sets available and, like Started
 * and Clicked, is sent to analytics under the fixed name "My Target" instead of through
 * AnalyticsEvent. Failed requests another banner after ten seconds. Show displays the banner,
 * clears available and returns status, and Hide only hides it, so the banner becomes available
 * again only after a later Loaded.
 */
using System;
using newAdsManager;
using UniRx;
using UnityEngine;

public class MyTargetBanner : Banner
{
    MyTargetProvider provider;
    #region Overrides of AdFeature

    public override void Init()
    {
        // Relies on parent being a MyTargetProvider, which the manager assigns before calling
        // Init.
        provider = parent as MyTargetProvider;
        provider.catcher.stream.Filter(val=>val.Item1 == AdFeatureType.Banner && val.Item2 == AdFeatureStatus.Loaded)
            .Listen(_ =>
            {
                available.value = true;
                AdsManager.AnalyticsStream.Send( new Tuple<string, AdFeatureType, AdFeatureStatus>( "My Target", AdFeatureType.Banner, AdFeatureStatus.Loaded ));
            });
        
        provider.catcher.stream.Filter(val=>val.Item1 == AdFeatureType.Banner && val.Item2 == AdFeatureStatus.Started)
            .Listen(_ =>
            {
                AdsManager.AnalyticsStream.Send( new Tuple<string, AdFeatureType, AdFeatureStatus>( "My Target", AdFeatureType.Banner, AdFeatureStatus.Started ));
            });
        
        provider.catcher.stream.Filter(val=>val.Item1 == AdFeatureType.Banner && val.Item2 == AdFeatureStatus.Clicked)
            .Listen(_ =>
            {
                AdsManager.AnalyticsStream.Send( new Tuple<string, AdFeatureType, AdFeatureStatus>( "My Target", AdFeatureType.Banner, AdFeatureStatus.Clicked ));
            });
        
        provider.catcher.stream.Filter(tuple => tuple.Item1 == AdFeatureType.Banner && tuple.Item2 == AdFeatureStatus.Failed)
            .Listen(_ =>
            {
                Observable.Timer(System.TimeSpan.FromSeconds(10)).Subscribe(l =>
                {
                    provider.catcher.CacheBanner();
                });
            });
        
        provider.catcher.CacheBanner();
        available.Bind( b => Debug.Log( "mytarget banner available"+b));
    }

    public override void CheckAvailability()
    {

    }

    #endregion

    #region Implementation of Banner

    public override void Hide()
    {
        provider.catcher.HideBanner();
    }

    public override IStream<AdFeatureStatus> Show()
    {
        provider.catcher.ShowBanner();
        // Cleared so that the manager's ShowBanner, which takes the first available banner, skips
        // this one until the next Loaded arrives.
        available.value = false;
        return status;
    }

    #endregion
}
