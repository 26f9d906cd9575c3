using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows ads and the leaderboard; registers itself in Scripts on Awake.
/// </summary>
public class AdManager : MonoBehaviour
{
    private void Awake()
    {
        Scripts.adManager = this;
    }

    public void ShowInterstitial()
    {
        Advertisement.Show("video");
    }

    /// <summary>
    /// onEarned is called only for an ad watched to the end, not for a skipped or failed one.
    /// </summary>
    public void ShowUnityAdAndEarn(Action onEarned)
    {
        Advertisement.Show("rewardedVideo", result =>
        {
            if (result == ShowResult.Finished)
                onEarned();
        });
    }

    public void OpenLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }
}
