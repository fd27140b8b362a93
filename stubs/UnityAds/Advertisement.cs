// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready once initialized; shows finish at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // A test sets this to make every placement not ready.
        public static bool failLoads;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady(string placementId) { return initialized && !failLoads; }

        public static void Show(string placementId, ShowOptions options)
        {
            var result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                Debug.Log("ad shown: unity ads " + placementId);
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
