/*
 * Starts the Chartboost SDK with a per-platform app id and signature read from Params, then
 * enables auto-caching. The manager constructs this provider before any Chartboost feature's Init
 * runs.
 */
using ChartboostSDK;
using newAdsManager;

public class ChartBoostProvider : AdsProviderBase
{
    public ChartBoostProvider()
    {
        ChartboostSDK.Chartboost.CreateWithAppId(Params.Resolve("chartboost_appid_"+Platform.PlatformString()), Params.Resolve("chartboost_signature_"+Platform.PlatformString()));   
        ChartboostSDK.Chartboost.setAutoCacheAds(true);
    }

    #region Overrides of AdsProviderBase

    public override string Identity()
    {
        return "ChartBoost";
    }

    #endregion
}
