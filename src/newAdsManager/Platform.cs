using UnityEngine;

namespace newAdsManager
{
    public static class Platform
    {
        /// <summary>
        /// The platform part of the Params keys.
        /// </summary>
        public static string PlatformString()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? "ios" : "android";
        }
    }
}
