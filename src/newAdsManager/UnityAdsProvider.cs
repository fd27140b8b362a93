/*
 * Starts Unity Ads with the running platform's game id on construction and maps each show result
 * onto an ad status for the callback.
 */
using System;
using newAdsManager;
using UnityEngine.Advertisements;

public class UnityAdsProvider : AdsProviderBase
{
    public UnityAdsProvider()
    {
        // Unity Ads caches its placements by itself once initialized with the platform's game id.
        Advertisement.Initialize(Params.Resolve("unityads_gameid_"+Platform.PlatformString()), false);
    }

    public static void Show(string placement, Action<AdFeatureStatus> done)
    {
        // Finished and Skipped keep their names, and any other result becomes Failed.
        Advertisement.Show(placement, new ShowOptions { resultCallback = result =>
            done(result == ShowResult.Finished ? AdFeatureStatus.Finished :
                result == ShowResult.Skipped ? AdFeatureStatus.Skipped : AdFeatureStatus.Failed) });
    }

    #region Overrides of AdsProviderBase

    public override string Identity()
    {
        return "UnityAds";
    }

    #endregion
}
