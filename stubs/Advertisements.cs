// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network. It prints the ads it would show
// and reports the viewer's result, which only tests change.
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

        /// <summary>What the viewer does with a shown ad. Only tests set it.</summary>
        public static ShowResult viewerResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        /// <summary>Ads are ready once initialized, whatever the placement.</summary>
        public static bool IsReady(string placementId = null)
        {
            return initialized;
        }

        public static void Show()
        {
            Debug.Log("Video ad shown");
        }

        /// <summary>Reports Failed when no ad is ready, else the viewer's result.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ad shown: " + placementId);
            options.resultCallback(initialized ? viewerResult : ShowResult.Failed);
        }
    }
}
