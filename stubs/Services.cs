// Stand-ins for the outside services the game calls (not the services themselves): the ad network
// and the leaderboard. Nothing is shown; each call is logged.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        /// <summary>The ad plays at once and reports that it was watched to the end.</summary>
        public static void Show(string placementId, Action<ShowResult> resultCallback = null)
        {
            Debug.Log("Advertisement.Show " + placementId);
            resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ShowLeaderboardUI() => Debug.Log("Social.ShowLeaderboardUI");
    }
}
