// Stand-in for the Google Mobile Ads SDK (AdMob): loads and shows at once, answering through its events.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        // A test sets this to make loads fail.
        public static bool failLoads;
        // The banner on screen, or null.
        public static BannerView shown;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// The arguments are ignored here, while the real constructor creates a native banner for
        /// this unit, size and position.
        /// </summary>
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            loaded = !failLoads;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no fill" });
        }

        public void Show()
        {
            if (!loaded || shown == this) return;
            shown = this;
            Debug.Log("ad shown: admob banner");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        public void Hide()
        {
            if (shown != this) return;
            shown = null;
            Debug.Log("ad hidden: admob banner");
        }
    }

    public class InterstitialAd
    {
        // A test sets this to make loads fail.
        public static bool failLoads;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            loaded = !failLoads;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no fill" });
        }

        public bool IsLoaded() { return loaded; }

        public void Destroy() { loaded = false; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("ad shown: admob interstitial");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            // Opening and closed come at once here, but the real ad closes only when the player
            // dismisses it.
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
