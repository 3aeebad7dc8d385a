// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ads are fetched or shown.
// Show prints a line and reports a rewarded video watched to the end, unless a test asked for
// another result.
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
        static bool initialized;

        /// <summary>What the next Show reports; a test may set Skipped or Failed. Back to Finished after it.</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Debug.Log("[ad] rewarded video: " + result);
            options.resultCallback?.Invoke(result);
        }
    }
}
