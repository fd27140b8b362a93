/*
 * Defines the shared base for ad features and four abstract kinds built on it: rewarded video,
 * interstitial, video interstitial and banner. Each feature exposes an available cell that the
 * manager combines per type, a _status cell that subclasses set as ads open, are clicked, finish
 * or close, and an analytics helper that tags each event with the owning provider's identity. The
 * manager assigns parent before it calls Init.
 */
using System;
using newAdsManager;
using UniRx;
using UnityEngine;

public abstract class AdFeature
{
    public AdsProviderBase parent;
    public AdPriority priority = AdPriority.Low;
    protected Cell<AdFeatureStatus> _status = new Cell<AdFeatureStatus>();
    public OnceStream<AdFeatureStatus> result = new OnceStream<AdFeatureStatus>();

    protected AdFeature()
    {
        // available is already set here because C# runs field initializers before the constructor
        // body, and parent is read only when an update is logged.
        available.ListenUpdates(b=>Debug.Log("adfeature available: "+parent.Identity()+" "+b));
    }

    public IOnceStream<AdFeatureStatus> status => this._status.WhenOnceResult((AdFeatureStatus val) => val != AdFeatureStatus.Pending);
    public abstract void Init();
    public Cell<bool> available = new BoolCell();
    public abstract void CheckAvailability();
    public string providerName()
    {
        return parent.Identity();
    }

    private bool failedSended = false;
    protected void AnalyticsEvent( AdFeatureType adFeatureType, AdFeatureStatus adFeatureStatus )
    {
        // A run of Failed events is reported only once. For example, Failed, Failed, Loaded,
        // Failed sends Failed, Loaded, Failed. Pending and any status outside the list below
        // neither set nor clear the flag.
        if ( failedSended )
        {
            if ( adFeatureStatus == AdFeatureStatus.Failed ) 
                return;
        }

        if (adFeatureStatus == AdFeatureStatus.Failed)
        {
            failedSended = true;
        }

        if ( adFeatureStatus == AdFeatureStatus.Fetched || adFeatureStatus == AdFeatureStatus.Clicked || 
             adFeatureStatus == AdFeatureStatus.Closed || adFeatureStatus == AdFeatureStatus.Started || 
             adFeatureStatus == AdFeatureStatus.Loaded || adFeatureStatus == AdFeatureStatus.Finished || 
             adFeatureStatus == AdFeatureStatus.Skipped )
        {
            failedSended = false;
        }
        
        newAdsManager.AdsManager.AnalyticsStream.Send( new Tuple<string, AdFeatureType, AdFeatureStatus>( parent.Identity(), adFeatureType, adFeatureStatus ));
    }
}

public abstract class RewarderVideo : AdFeature
{
    public abstract void Download();

    public abstract bool startedSupported { get; }

    public abstract void Show();
}

public abstract class Interstitial : AdFeature
{
    public abstract void Download();

    public abstract bool clickDetectionSupported { get; }
    public abstract bool startedSupported { get; }


    public abstract void Show();
}

public abstract class VideoInterstitial : AdFeature
{
    public abstract void Download();

    public abstract bool clickDetectionSupported { get; }
    public abstract bool startedSupported { get; }


    public abstract void Show();
}

public abstract class Banner : AdFeature
{
    public abstract void Hide();

    public abstract IStream<AdFeatureStatus> Show();
}
