/*
 * Loads and shows AdMob interstitials, creating a new ad object for every load. Download clears
 * available, builds the ad, wires its events and requests it. A load sets available, and a failure
 * destroys the object and retries after five seconds. Show sets Pending, displays the ad and
 * starts the next load, while the shown object's opening and closing events still move _status to
 * Started and then Closed.
 */
using GoogleMobileAds.Api;
using newAdsManager;
using UniRx;
using UnityEngine;

public class AdMobInterstitialFeature : Interstitial
{
    private InterstitialAd _interstitial;
   #region Implementation of AdFeature

    public override void Init()
    {
        Download();
    }

    #endregion

    #region Implementation of Interstitial

    public override void CheckAvailability()
    {
        // Polled by the manager's round-robin timer, so Init must have run first, since
        // _interstitial is only created by Download.
        available.value = _interstitial.IsLoaded();
    }

    public override void Show()
    {
        // Pending keeps the status stream from resolving until the ad opens or closes.
        this._status.value = AdFeatureStatus.Pending;
        _interstitial.Show();
        // This replaces _interstitial right after showing, but the shown object keeps its own
        // handlers, which reach it through sender.
        Download();
    }

    public override void Download()
    {
        available.value = false;
        string id = Params.Resolve("admob_interstitial_"+Platform.PlatformString()+"_ad_unit_id");
        _interstitial = new InterstitialAd(id);
        _interstitial.OnAdFailedToLoad += (sender, args) =>
        {
            ((InterstitialAd)sender).Destroy();
            Observable.Timer(System.TimeSpan.FromSeconds(5)).Subscribe(l => Download());
            Debug.Log("admob int failed to load"+args.Message);
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Failed );

        };
        _interstitial.OnAdLoaded += (sender, args) =>
        {
            Debug.Log("admob int on ad loaded");
            available.value = true;
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Loaded );

        };
        _interstitial.OnAdOpening += (sender, args) =>
        {
            this._status.value = AdFeatureStatus.Started;
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Started );
        };
        _interstitial.OnAdClosed += (sender, args) =>
        {
            Debug.Log("admob int closed");
            this._status.value = AdFeatureStatus.Closed;
            ((InterstitialAd)sender).Destroy();
            Download();
            AnalyticsEvent( AdFeatureType.Image, AdFeatureStatus.Closed );
        };

        AdRequest request = new AdRequest.Builder().Build();
        _interstitial.LoadAd(request);
    }

    public override bool clickDetectionSupported => false;
    public override bool startedSupported => true;


    #endregion

}
