/*
 * Names the AdMob provider that features report in their analytics events.
 */
using newAdsManager;

public class AdMobProvider : AdsProviderBase
{
    public override string Identity()
    {
        return "AdMob";
    }
}
