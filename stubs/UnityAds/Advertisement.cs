// Stand-in for the Unity Ads plug-in: ready once initialized, and every ad is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static Advertisement()
        {
            UnityPlayer.Resetting += () => isInitialized = false;
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            Debug.Log("[Unity Ads] initialized with game id " + gameId);
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        /// <summary>Reports Finished at once (Failed before Initialize).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            var result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log("[Unity Ads] " + placementId + " shown: " + result);
            if (options != null && options.resultCallback != null)
                options.resultCallback(result);
        }
    }
}
