using newAdsManager;
using UnityEngine.Advertisements;

public class UnityAdsProvider : AdsProviderBase
{
    public UnityAdsProvider()
    {
        // Unity Ads caches its placements by itself once initialized with the platform's game id.
        Advertisement.Initialize(Params.Resolve("unityads_gameid_"+Platform.PlatformString()), false);
    }

    #region Overrides of AdsProviderBase

    public override string Identity()
    {
        return "UnityAds";
    }

    #endregion
}
