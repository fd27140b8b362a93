/*
 * Shows a top-of-screen AdMob banner and keeps one loaded in the background. Init builds the view,
 * requests an ad and hides it at once. A load sets available, while a failure clears it and
 * retries after five seconds. Show reveals the view and clears available, and Hide hides it and
 * asks for a fresh ad a second later, so the manager can pick this banner again after the next
 * load.
 */
using GoogleMobileAds.Api;
using newAdsManager;
using UniRx;
using UnityEngine;

public class AdMobBannerFeature : Banner
{
    private BannerView bannerView;
    public override void Init()
    {
        string id = Params.Resolve("admob_banner_"+Platform.PlatformString()+"_ad_unit_id");
        Debug.Log("admob init: "+id);
        bannerView = new BannerView(id, AdSize.Banner,
            AdPosition.Top);
        bannerView.OnAdLoaded += (sender, args) =>
        {
            AnalyticsEvent( AdFeatureType.Banner, AdFeatureStatus.Loaded );
            available.value = true;
        };

        bannerView.OnAdFailedToLoad += (sender, args) =>
        {
            Debug.Log("admob failed: "+args.Message);
            available.value = false;
            AnalyticsEvent( AdFeatureType.Banner, AdFeatureStatus.Failed );
            Observable.Timer(System.TimeSpan.FromSeconds(5)).Subscribe(l => Download());
        };
        
        bannerView.OnAdOpening += (sender, args) =>
        {
            AnalyticsEvent( AdFeatureType.Banner, AdFeatureStatus.Started );
        };
        
        Download();
        // Hidden right after the request so that a banner loaded here stays off screen until Show
        // is called.
        bannerView.Hide();
        
        
    }

    public override void CheckAvailability()
    {
        
    }

    public override void Hide()
    {
        if ( bannerView != null )
        {
            bannerView.Hide();
            Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(l => Download());
        }
    }

    public override IStream<AdFeatureStatus> Show()
    {
        bannerView.Show();
        available.value = false;
        return new Stream<AdFeatureStatus>();
    }

    protected void Download()
    {
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }
}
