/*
 * Starts the Vungle SDK with this platform's app id when the provider is constructed.
 */
using newAdsManager;

public class VungleProvider : AdsProviderBase
{
    public VungleProvider()
    {
        Vungle.init(Params.Resolve("vungle_appid_"+Platform.PlatformString()));
    }

    #region Overrides of AdsProviderBase

    public override string Identity()
    {
        return "Vungle";
    }

    #endregion
}
