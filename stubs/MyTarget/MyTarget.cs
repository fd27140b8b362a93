// Stand-in for the myTarget ads SDK: loads and shows at once, answering through its events.
using System;
using UnityEngine;

namespace MyTarget
{
    public class MyTargetView
    {
        // The banner on screen, or null.
        public static MyTargetView shown;
        bool loaded;

        public event EventHandler AdLoadCompleted, AdLoadFailed, AdShown, AdClicked;

        public MyTargetView(uint slotId) { }

        public void Load()
        {
            // Banner loads never fail here, and AdLoadFailed is never raised.
            loaded = true;
            AdLoadCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Start()
        {
            if (!loaded || shown == this) return;
            shown = this;
            Debug.Log("ad shown: mytarget banner");
            AdShown?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            if (shown != this) return;
            shown = null;
            Debug.Log("ad hidden: mytarget banner");
        }
    }

    public class InterstitialAd
    {
        // A test sets this to make loads fail.
        public static bool failLoads;
        bool loaded;

        public event EventHandler AdLoadCompleted, AdLoadFailed, AdDisplayed, AdClicked, AdDismissed;

        public InterstitialAd(uint slotId) { }

        public void Load()
        {
            loaded = !failLoads;
            (loaded ? AdLoadCompleted : AdLoadFailed)?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("ad shown: mytarget interstitial");
            AdDisplayed?.Invoke(this, EventArgs.Empty);
            AdDismissed?.Invoke(this, EventArgs.Empty);
        }
    }
}
