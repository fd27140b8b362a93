/*
 * Serves Chartboost interstitials at the default location through the SDK's static events. Init
 * subscribes, turns on auto-caching and requests the first ad. Caching sets available, a load
 * failure asks for another ad after twenty seconds, and display, click and close set _status to
 * Started, Clicked and Closed. Show only asks the SDK to display, and availability is refreshed
 * when the manager polls hasInterstitial.
 */
using ChartboostSDK;
using newAdsManager;
using UniRx;
using UnityEngine;

public class ChartBoostImageFeature : Interstitial
{
    #region Implementation of AdFeature

    public override void Init()
    {
        // These are subscriptions to static SDK events, so each call to Init adds another set of
        // handlers.
        Chartboost.didCacheInterstitial += s =>
        {
            Debug.Log("chartboost cache:"+s);
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Loaded );
            available.value = true;
        };
        
        Chartboost.didFailToLoadInterstitial += (s, s2) =>
        {
            Debug.Log("chartboost fail:"+s+" "+s2);
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Failed );
            Observable.Timer(System.TimeSpan.FromSeconds(20)).Subscribe(l=>Chartboost.cacheInterstitial(CBLocation.Default));
        };

        Chartboost.didDisplayInterstitial += s =>
        {
            this._status.value = AdFeatureStatus.Started;
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Started );
        };
        
        Chartboost.didClickInterstitial += s =>
        {
            this._status.value = AdFeatureStatus.Clicked;
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Clicked );
        }; 
        
        Chartboost.didCloseInterstitial += s =>
        {
            this._status.value = AdFeatureStatus.Closed;
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Closed );
        }; 
        
        
        
        
        Chartboost.setAutoCacheAds(true);
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    public override void CheckAvailability()
    {
        available.value = Chartboost.hasInterstitial(CBLocation.Default);
    }

    #endregion

    #region Implementation of Interstitial

    public override void Show()
    {
        Chartboost.showInterstitial(CBLocation.Default);
    }

    /// <summary>
    /// Left empty because caching is handled by the SDK's auto-cache and the retry timer in Init.
    /// </summary>
    public override void Download()
    {
        //do nothing
    }

    public override bool clickDetectionSupported => false;

    public override bool startedSupported => false;

    #endregion
}
