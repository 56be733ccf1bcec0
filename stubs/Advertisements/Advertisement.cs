// Stand-in for Unity Ads (UnityEngine.Advertisements): placements are ready once initialised, and a shown ad plays to its end and reports Finished, unless a test has the player skip it.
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
        static bool initialized;

        // Host hook: the player skips every ad shown (it reports Skipped).
        public static bool PlayerSkips;

        static Advertisement()
        {
            Engine.Resetting += () => { initialized = false; PlayerSkips = false; };
        }

        public static bool isInitialized { get { return initialized; } }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("UnityAds: initialised (game " + gameId + (testMode ? ", test mode" : "") + ")");
        }

        public static bool IsReady(string placementId)
        {
            return initialized && !string.IsNullOrEmpty(placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result;
            if (IsReady(placementId))
            {
                Debug.Log("UnityAds: showed " + placementId + (PlayerSkips ? ", skipped by the player" : " to its end"));
                result = PlayerSkips ? ShowResult.Skipped : ShowResult.Finished;
            }
            else
            {
                Debug.Log("UnityAds: " + placementId + " is not ready");
                result = ShowResult.Failed;
            }
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }
}
