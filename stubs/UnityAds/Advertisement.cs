/*
 * Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult. After
 * Initialize every placement is ready at once; Show writes a line to the console and the ad is
 * watched to its end (ShowResult.Finished).
 */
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (isInitialized)
            {
                Console.WriteLine("[ad] Unity Ads video shown (" + placementId + ")");
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
