/*
 * Gathers every ad provider and feature in one lazily created manager and shows each ad type from
 * the first feature that has one ready. The constructor creates an availability aggregate and a
 * feature list for each AdFeatureType, starts a timer that polls one type's features at a time,
 * registers the built-in features and sorts each list by priority. Interstitial and rewarded shows
 * run as coroutines on an Executer that is ticked every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using newAdsManager;
using UniRx;
using UnityEngine;

namespace newAdsManager
{
    public class AdsManager
    {
        private Executer executer = new Executer();

        private static AdsManager adsManager;

        public Cell<bool> bannerVisible = new BoolCell();

        public static AdsManager instance
        {
            // The first access runs the constructor, which builds every provider and calls every
            // feature's Init.
            get { return adsManager ?? ( adsManager = new AdsManager() ); }
        }

        public static Stream<Tuple<string, AdFeatureType, AdFeatureStatus>> AnalyticsStream =
            new Stream<Tuple<string, AdFeatureType, AdFeatureStatus>>();
        
        public List<AdsProviderBase> providers = new List<AdsProviderBase>();
        
        public Dictionary<AdFeatureType, List<AdFeature>> adFeatures = new Dictionary<AdFeatureType, List<AdFeature>>();
        

        /// <summary>
        /// RegisterFeature links each type's aggregate to the available cell of every feature
        /// registered for that type, and the public ICell properties expose these aggregates per
        /// type.
        /// </summary>
        private Dictionary<AdFeatureType, OrSubstance> adAvailable = new Dictionary<AdFeatureType, OrSubstance>();
        public ICell<bool> rewardedAvailable => this.adAvailable[AdFeatureType.RewardedVideo];
        public ICell<bool> interstitialAvailable => this.adAvailable[AdFeatureType.Image];
        public ICell<bool> interstitialVideoAvailable => this.adAvailable[AdFeatureType.Video];
        public ICell<bool> bannerAvailable => this.adAvailable[AdFeatureType.Banner];

        public ConnectionCollector bannerCollector = new ConnectionCollector();

        public void ShowBanner()
        {
            // Disconnecting runs the previously shown banner's stored Hide, so ShowBanner keeps at
            // most one of its banners visible. When no banner is available, this call only hides
            // the current one.
            var feature = adFeatures[AdFeatureType.Banner].FirstOrDefault(src=>src.available.value) as Banner;
            bannerCollector.DisconnectAll();
            if ( feature != null )
            {
                feature.Show();
                bannerCollector.add = Disposable.Create(()=>
                {
                    feature.Hide();
                });

            }
        }

        public void HideBanner()
        {
            bannerCollector.DisconnectAll();
        }

        public IEnumerator ShowInterstitialCoro(AdFeatureType type, float timeout = 10)
        {
            // The lists are sorted by priority, and OrderBy keeps registration order among equal
            // priorities. For Image, AdMob and myTarget are both High, so AdMob is tried first.
            Interstitial feature = (Interstitial)adFeatures[type].FirstOrDefault(src=>src.available.value);
            if (feature != null)
            {
                feature.Show();
            }
            else
            {
                // With nothing available, Failed is sent directly under the provider name Unknown,
                // outside any feature's AnalyticsEvent.
                AnalyticsStream.Send(new Tuple<string, AdFeatureType, AdFeatureStatus>("Unknown", type,
                    AdFeatureStatus.Failed));
                yield return null;
            }
        }

        public IEnumerator ShowRewardCoro(float timeout = 10)
        {
            RewarderVideo feature = adFeatures[AdFeatureType.RewardedVideo].FirstOrDefault(src=>src.available.value) as RewarderVideo;
            if (feature != null)
            {
                feature.Show();
            }
            else
            {
                AnalyticsStream.Send(new Tuple<string, AdFeatureType, AdFeatureStatus>("Unknown", AdFeatureType.RewardedVideo,
                    AdFeatureStatus.Failed));
                yield return null;
            }
        }

        public void ShowVideoInterstitial()
        {
            VideoInterstitial feature = (VideoInterstitial)adFeatures[AdFeatureType.Video].FirstOrDefault(src=>src.available.value);
            if (feature != null)
            {
                feature.Show();
            }
        }
        
        public void ShowReward(float timeout = 10)
        {
            executer.Execute(ShowRewardCoro(timeout));
        }

        public float? lastInterstitialShowTime;

        public void ClearInterstitialShowTime()
        {
            lastInterstitialShowTime = null;
        }

        public void ShowInterstitial(AdFeatureType type, float timeout = 10)
        {
            // Recorded before the attempt, so it is set even when no feature was available.
            lastInterstitialShowTime = Time.time;
            executer.Execute(ShowInterstitialCoro(type, timeout));
        }

        public AdsManager()
        {
            // Every enum value gets an aggregate and an empty list up front, so the indexers below
            // and in RegisterFeature always find their key.
            foreach (AdFeatureType val in Enum.GetValues(typeof(AdFeatureType)))
            {
                this.adAvailable[val] = new OrSubstance();
                this.adFeatures[val] = new List<AdFeature>();
            }
            int counter = -1;
            // Polls one type every 0.3 s. The counter runs from 0 to Count-1, then one tick resets
            // it to -1. With four types, a cycle takes five ticks, so each type is checked every
            // 1.5 s.
            Observable.Repeat( Observable.Timer( TimeSpan.FromSeconds(.3f) )).Subscribe( _=>
            {
                counter++;
                if ( counter >= adFeatures.Count )
                {
                    counter = -1;
                    return;
                }
                var pair = adFeatures.ElementAt(counter);
                foreach ( var item in pair.Value )
                {
                    item.CheckAvailability();
                }
            });
            
            // Providers are built before features, and ChartBoostProvider's constructor starts the
            // SDK that the Chartboost features subscribe to in Init.
            var unity = new UnityAdsProvider();
            var chartBoost = new ChartBoostProvider();
            var vungle = new VungleProvider();

            var admob = new AdMobProvider();
            var myTarget = new MyTargetProvider();
            
            
            
            RegisterFeature(unity, AdFeatureType.RewardedVideo, AdPriority.High, new UnityAdsRewarded());
            RegisterFeature(unity, AdFeatureType.Video, AdPriority.High, new UnityAdsVideoFeature());
            RegisterFeature(chartBoost, AdFeatureType.Image, AdPriority.Medium, new ChartBoostImageFeature());
            RegisterFeature(
                chartBoost, AdFeatureType.RewardedVideo, AdPriority.Low,
                new ChartBoostRewardFeature()
            );
            RegisterFeature(vungle, AdFeatureType.Video, AdPriority.Medium, new VungleVideoFeature());
            RegisterFeature(admob, AdFeatureType.Image, AdPriority.High, new AdMobInterstitialFeature());
            RegisterFeature(myTarget, AdFeatureType.Image, AdPriority.High, new MyTargetInterstitial());
            RegisterFeature(admob, AdFeatureType.Banner, AdPriority.High, new AdMobBannerFeature());
            RegisterFeature(myTarget, AdFeatureType.Banner, AdPriority.High, new MyTargetBanner());


            foreach (AdFeatureType key in Enum.GetValues(typeof(AdFeatureType)))
            {
                // Sorted once after all registrations; a feature registered later is appended at
                // the end without re-sorting.
                adFeatures[key] = adFeatures[key].OrderBy(val => val.priority).ToList();
            }
            
            Observable.EveryUpdate().Subscribe(_ =>
            {
                dtStream.Send( Time.deltaTime );
                executer.Tick(Time.deltaTime);
            });

        }

        private Stream<float> dtStream = new Stream<float>();
        

        /// <summary>
        /// The returned collector holds only the availability link, so disposing it leaves the
        /// feature in its list with its SDK handlers in place.
        /// </summary>
        public IDisposable RegisterFeature(AdsProviderBase provider, AdFeatureType type, AdPriority priority, AdFeature feature)
        {
            if (!providers.Contains(provider))
            {
                providers.Add(provider);
            }

            ConnectionCollector c = new ConnectionCollector();
            feature.parent = provider;
            // parent is set first because Init reads it, for example to reach MyTargetProvider's
            // catcher. priority is assigned only after Init.
            feature.Init();
            feature.priority = priority;
            adAvailable[type].AffectUnsafe( feature.available ).AddTo(c);
            adFeatures[type].Add(feature);
            return c;

        }
    }
}

/// <summary>
/// Identity names the provider in analytics and logs. The adFeatures dictionary holds one feature
/// per type, is filled by AddFeature and is not touched by AdsManager.RegisterFeature.
/// </summary>
public abstract class AdsProviderBase
{
    public abstract string Identity();
    public readonly Dictionary<AdFeatureType, AdFeature> adFeatures = new Dictionary<AdFeatureType, AdFeature>();

    public AdFeature GetFeature(AdFeatureType adFeatureType)
    {
        AdFeature feature;
        return adFeatures.TryGetValue(adFeatureType, out feature) ? feature : null;
    }

    protected void AddFeature(AdFeatureType featureType, AdFeature feature)
    {
        adFeatures[featureType] = feature;
        adFeatures[featureType].parent = this;
        feature.Init();
    }
}
