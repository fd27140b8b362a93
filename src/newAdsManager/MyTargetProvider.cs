using System;
using MyTarget;
using newAdsManager;

public class MyTargetProvider : AdsProviderBase
{
    // The features listen to the catcher rather than to the SDK objects, which it replaces.
    public MyTargetCatcher catcher = new MyTargetCatcher();

    #region Overrides of AdsProviderBase

    public override string Identity()
    {
        return "My Target";
    }

    #endregion
}

/// <summary>
/// Turns the myTarget SDK's callbacks into one stream of (ad kind, status).
/// </summary>
public class MyTargetCatcher
{
    public Stream<Tuple<AdFeatureType, AdFeatureStatus>> stream = new Stream<Tuple<AdFeatureType, AdFeatureStatus>>();

    private MyTargetView banner;
    private InterstitialAd interstitial;

    public void CacheBanner()
    {
        if (banner == null)
        {
            banner = new MyTargetView(SlotId("banner"));
            banner.AdLoadCompleted += (sender, args) => Send(AdFeatureType.Banner, AdFeatureStatus.Loaded);
            banner.AdLoadFailed += (sender, args) => Send(AdFeatureType.Banner, AdFeatureStatus.Failed);
            banner.AdShown += (sender, args) => Send(AdFeatureType.Banner, AdFeatureStatus.Started);
            banner.AdClicked += (sender, args) => Send(AdFeatureType.Banner, AdFeatureStatus.Clicked);
        }
        banner.Load();
    }

    public void ShowBanner()
    {
        if (banner != null)
            banner.Start();
    }

    public void HideBanner()
    {
        if (banner == null)
            return;
        banner.Stop();
        // The hidden banner loads again, so the next ShowBanner finds it available.
        banner.Load();
    }

    public void CacheInterstitial()
    {
        // An interstitial shows once, so each load takes a new one.
        interstitial = new InterstitialAd(SlotId("interstitial"));
        interstitial.AdLoadCompleted += (sender, args) => Send(AdFeatureType.Image, AdFeatureStatus.Loaded);
        interstitial.AdLoadFailed += (sender, args) => Send(AdFeatureType.Image, AdFeatureStatus.Failed);
        interstitial.AdDisplayed += (sender, args) => Send(AdFeatureType.Image, AdFeatureStatus.Started);
        interstitial.AdClicked += (sender, args) => Send(AdFeatureType.Image, AdFeatureStatus.Clicked);
        interstitial.AdDismissed += (sender, args) => Send(AdFeatureType.Image, AdFeatureStatus.Closed);
        interstitial.Load();
    }

    public void ShowInterstitial()
    {
        if (interstitial != null)
            interstitial.Show();
    }

    private static uint SlotId(string kind)
    {
        return uint.Parse(Params.Resolve("mytarget_"+kind+"_"+Platform.PlatformString()+"_slot_id"));
    }

    private void Send(AdFeatureType type, AdFeatureStatus status)
    {
        stream.Send(new Tuple<AdFeatureType, AdFeatureStatus>(type, status));
    }
}
