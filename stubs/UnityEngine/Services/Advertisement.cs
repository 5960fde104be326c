// Stand-in for the Unity Ads service (UnityEngine.Advertisements): always ready, shows nothing, reports each ad as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isReady(string zoneId = null)
        {
            return true;
        }

        public static bool IsReady()
        {
            return true;
        }

        public static void Show(ShowOptions options)
        {
            Show(null, options);
        }

        /// <summary>Shows nothing; the result callback hears at once that the ad was finished.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
