// Stand-in for the UnityEngine.Advertisements ad service: initialise with a game id, ask whether an ad
// is ready and show one, the viewer's outcome coming back through ShowOptions.resultCallback at once.
// No ad is fetched or shown. Host-only switches: AdsAvailable (false: nothing is ever ready, as with no
// fill or no connection), ViewerResult (how the viewer ends a shown ad: Finished by default, or Skipped),
// and Shown (the placements shown, in order).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public const string DefaultPlacement = "video";

        public static bool AdsAvailable = true;
        public static ShowResult ViewerResult = ShowResult.Finished;
        public static List<string> Shown = new List<string>();

        private static string _gameId = null;

        public static bool isInitialized { get { return _gameId != null; } }
        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId) { Initialize(gameId, false); }

        // Test mode only changes which ads the real service would serve: none are served here.
        public static void Initialize(string gameId, bool testMode)
        {
            if (string.IsNullOrEmpty(gameId))
            {
                Debug.LogError("Advertisement.Initialize: a game id is required");
                return;
            }
            _gameId = gameId;
        }

        public static bool IsReady() { return IsReady(null); }

        // Any placement id of the game is ready once the service is initialised and ads can be had.
        public static bool IsReady(string placementId)
        {
            return isInitialized && AdsAvailable;
        }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(ShowOptions showOptions) { Show(null, showOptions); }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                Shown.Add(placementId ?? DefaultPlacement);
                result = ViewerResult;
            }
            if (showOptions != null && showOptions.resultCallback != null)
            {
                // The service calls back from its own loop: an exception in the game's callback is logged, not thrown here.
                try { showOptions.resultCallback(result); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
