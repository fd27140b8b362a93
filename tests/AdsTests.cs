using System;
using System.Collections.Generic;
using System.Linq;
using newAdsManager;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests : GameTest
{
    /// <summary>
    /// Records its lifecycle as letters: s for Setup, w for WakeUp, p for Spread, z for ToSleep.
    /// ToSleep also fires fellAsleep, and the tests expect a collection to drop an item once that
    /// fires.
    /// </summary>
    class Organ : IOrganism<IOrganism, IRoot>
    {
        public string steps = "";
        OnceEmptyStream asleep = new OnceEmptyStream();
        public IOnceEmptyStream fellAsleep => asleep;
        public void Setup(IOrganism carrier, IRoot root) { steps += "s"; }
        public void WakeUp() { steps += "w"; }
        public void Spread() { steps += "p"; }
        public void ToSleep()
        {
            steps += "z";
            asleep.Send();
        }
    }

    /// <summary>
    /// Takes the instance and runs the clock two seconds, so the sources have time to load before
    /// any show is asked for.
    /// </summary>
    static AdsManager Ads()
    {
        var ads = AdsManager.instance;
        Host.Run(2f);
        return ads;
    }

    /// <summary>
    /// Keeps only the trimmed log lines that begin with "ad shown: ", in log order, so an assertion
    /// sees the sequence of sources that played.
    /// </summary>
    static List<string> Shown(Action act)
    {
        return Log(act).Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("ad shown: ")).ToList();
    }

    /// <summary>
    /// Builds a collection and takes it through Setup, WakeUp and Spread, so each item it starts
    /// with reads "swp".
    /// </summary>
    static BioCollection<Organ> Living(Organ carrier, params Organ[] items)
    {
        var body = new BioCollection<Organ>(items);
        body.Setup(carrier, null);
        body.WakeUp();
        body.Spread();
        return body;
    }

    [Fact]
    public void ImageTakesAdMobThenMyTargetThenChartBoostThenReportsUnknown()
    {
        var ads = Ads();
        var events = new List<Tuple<string, AdFeatureType, AdFeatureStatus>>();
        var link = AdsManager.AnalyticsStream.Listen(events.Add);
        var statuses = new List<AdFeatureStatus>();
        // Each of the two image sources should report Started exactly once, as the assertion
        // further down checks.
        ads.adFeatures[AdFeatureType.Image].OfType<AdMobInterstitialFeature>().Single().status.Listen(statuses.Add);
        ads.adFeatures[AdFeatureType.Image].OfType<MyTargetInterstitial>().Single().status.Listen(statuses.Add);
        // All three image sources now fail to reload, but their ads loaded earlier can still play.
        // Three calls are expected to use AdMob, then MyTarget, then Chartboost, one ad each.
        GoogleMobileAds.Api.InterstitialAd.failLoads = true;
        MyTarget.InterstitialAd.failLoads = true;
        ChartboostSDK.Chartboost.failLoads = true;
        try
        {
            var shown = Shown(() =>
            {
                for (int i = 0; i < 3; i++)
                    ads.ShowInterstitial(AdFeatureType.Image);
            });
            Assert.Equal(new[] { "ad shown: admob interstitial", "ad shown: mytarget interstitial", "ad shown: chartboost interstitial" }, shown);
            Assert.Equal(new[] { AdFeatureStatus.Started, AdFeatureStatus.Started }, statuses);
            // After two seconds of failed reloads nothing is left to show. A fourth call plays
            // nothing and should send exactly one Failed event, with "Unknown" as the source.
            Host.Run(2f);
            Assert.False(ads.interstitialAvailable.value);
            events.Clear();
            Assert.Empty(Shown(() => ads.ShowInterstitial(AdFeatureType.Image)));
            Assert.Equal(Tuple.Create("Unknown", AdFeatureType.Image, AdFeatureStatus.Failed), Assert.Single(events));
        }
        finally
        {
            link.Dispose();
            GoogleMobileAds.Api.InterstitialAd.failLoads = false;
            MyTarget.InterstitialAd.failLoads = false;
            ChartboostSDK.Chartboost.failLoads = false;
            // 21 seconds with loading allowed again gives the image sources time to reload, and
            // availability is checked after the finally block.
            Host.Run(21f);
        }
        Assert.True(ads.interstitialAvailable.value);
    }

    [Fact]
    public void RewardAndVideoTakeUnityAdsFirstThenTheNextSource()
    {
        var ads = Ads();
        try
        {
            // While Unity Ads loads normally, it serves both the rewarded video and the video
            // interstitial.
            Assert.Equal(new[] { "ad shown: unity ads rewardedVideo", "ad shown: unity ads video" }, Shown(() =>
            {
                ads.ShowReward();
                ads.ShowVideoInterstitial();
            }));
            // Once Unity Ads fails, the rewarded video is expected to come from Chartboost and the
            // video interstitial from Vungle's placement.
            Advertisement.failLoads = true;
            Host.Run(2f);
            Assert.Equal(new[] { "ad shown: chartboost rewarded video", "ad shown: vungle VIDEO-0000001" }, Shown(() =>
            {
                ads.ShowReward();
                ads.ShowVideoInterstitial();
            }));
        }
        finally
        {
            Advertisement.failLoads = false;
            Host.Run(2f);
        }
    }

    [Fact]
    public void BannerShowsAdMobThenMyTargetAndHidesTheOneShown()
    {
        var ads = Ads();
        // The AdMob banner loaded earlier still shows first. After it is hidden and 1.5 seconds
        // pass, the next show is expected to use MyTarget. HideBanner hides whichever banner is
        // up.
        GoogleMobileAds.Api.BannerView.failLoads = true;
        try
        {
            ads.ShowBanner();
            Assert.NotNull(GoogleMobileAds.Api.BannerView.shown);
            Assert.Null(MyTarget.MyTargetView.shown);
            ads.HideBanner();
            Assert.Null(GoogleMobileAds.Api.BannerView.shown);
            Host.Run(1.5f);
            ads.ShowBanner();
            Assert.Null(GoogleMobileAds.Api.BannerView.shown);
            Assert.NotNull(MyTarget.MyTargetView.shown);
            ads.HideBanner();
            Assert.Null(MyTarget.MyTargetView.shown);
        }
        finally
        {
            GoogleMobileAds.Api.BannerView.failLoads = false;
            // Six seconds lets the banner sources load again, so bannerAvailable holds after the
            // block.
            Host.Run(6f);
        }
        Assert.True(ads.bannerAvailable.value);
    }

    [Fact]
    public void RepeatedFailuresReachAnalyticsOnceUntilASuccess()
    {
        Ads();
        var statuses = new List<AdFeatureStatus>();
        // Only UnityAds rewarded-video events are kept, so the other sources' reports do not enter
        // the list.
        var link = AdsManager.AnalyticsStream.Listen(e =>
        {
            if (e.Item1 == "UnityAds" && e.Item2 == AdFeatureType.RewardedVideo)
                statuses.Add(e.Item3);
        });
        try
        {
            // Failure, success, failure: the expected list has one Failed for each five-second
            // failing stretch. Repeated retries within one stretch are therefore reported only
            // once, until a Loaded resets it.
            Advertisement.failLoads = true;
            Host.Run(5f);
            Advertisement.failLoads = false;
            Host.Run(2f);
            Advertisement.failLoads = true;
            Host.Run(5f);
        }
        finally
        {
            link.Dispose();
            Advertisement.failLoads = false;
            Host.Run(2f);
        }
        Assert.Equal(new[] { AdFeatureStatus.Failed, AdFeatureStatus.Loaded, AdFeatureStatus.Failed }, statuses);
    }

    [Fact]
    public void VideoButtonShowsARewardedVideoAndClosesTheWindow()
    {
        Ads();
        StartGame();
        Tap("videoButton");
        Host.Run(1f);
        var window = Find("showVideoWindow");
        // Clicking the window and running one second should play a Unity Ads rewarded video, log
        // the Finished analytics line and deactivate the window.
        string log = Log(() =>
        {
            window.GetComponent<ShowVideoWindow>().Click();
            Host.Run(1f);
        });
        Assert.Contains("ad shown: unity ads rewardedVideo", log);
        Assert.Contains("analytics: ads provider=UnityAds type=RewardedVideo status=Finished", log);
        Assert.False(window.activeInHierarchy);
    }

    [Fact]
    public void BioCollectionBringsItemsToItsOwnLifecycle()
    {
        var early = new Organ();
        // An item added before Setup gets only the steps the collection has already been through:
        // "s" at first, then WakeUp and Spread as they are forwarded.
        var body = new BioCollection<Organ> { early };
        body.Setup(new Organ(), null);
        Assert.Equal("s", early.steps);
        body.WakeUp();
        body.Spread();
        Assert.Equal("swp", early.steps);
        var late = new Organ();
        // An item added to a live collection is brought straight to "swp".
        body.Add(late);
        Assert.Equal("swp", late.steps);
        var replacement = new Organ();
        // Replacing index 1 puts the old item to sleep ("swpz") and brings the new one to "swp".
        body[1] = replacement;
        Assert.Equal("swpz", late.steps);
        Assert.Equal("swp", replacement.steps);
        // An item that goes to sleep by itself is removed from the collection.
        early.ToSleep();
        Assert.Equal(new[] { replacement }, body);
        // Putting the collection to sleep puts its items to sleep but keeps them in the list. An
        // item added afterwards gets only Setup.
        body.ToSleep();
        Assert.Equal("swpz", replacement.steps);
        Assert.Equal(new[] { replacement }, body);
        var afterSleep = new Organ();
        body.Add(afterSleep);
        Assert.Equal("s", afterSleep.steps);
    }

    [Fact]
    public void BioCollectionTransplantsWithoutReplayAndImplantsForTheIntrudersLife()
    {
        var carrier = new Organ();
        var organ = new Organ();
        var from = Living(carrier, organ);
        var to = Living(carrier);
        // A transplant moves the item without replaying its lifecycle, so its steps stay "swp".
        from.TransplantOrganTo(organ, to);
        Assert.Empty(from);
        Assert.Equal(new[] { organ }, to);
        Assert.Equal("swp", organ.steps);
        var intruder = new Organ();
        var orphan = new Organ();
        // The orphan lives only as long as the intruder does: when the intruder sleeps, the orphan
        // is put to sleep and removed, and organ stays.
        to.Implant(intruder, orphan);
        Assert.Equal("swp", orphan.steps);
        intruder.ToSleep();
        Assert.Equal(new[] { organ }, to);
        Assert.Equal("swpz", orphan.steps);
        // The transplanted organ's own sleep is now watched by the collection it moved to, which
        // empties.
        organ.ToSleep();
        Assert.Empty(to);
    }

    [Fact]
    public void StaticCellDeliversItsValueOnceOnBind()
    {
        // A static cell never changes, so ListenUpdates delivers nothing and only Bind passes the
        // value, leaving a single 7.
        var cell = new StaticCell<int>(7);
        var got = new List<int>();
        cell.ListenUpdates(got.Add);
        cell.Bind(got.Add);
        Assert.Equal(new[] { 7 }, got);
    }
}
