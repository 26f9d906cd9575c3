using UnityEngine;

public class FortuneWheelManager
{
    /// <summary>
    /// The wheel spins the player has, kept in PlayerPrefs.
    /// </summary>
    public static int DailyUsageAmount
    {
        get { return PlayerPrefs.GetInt("DailyUsageAmount", 0); }
        set { PlayerPrefs.SetInt("DailyUsageAmount", value); }
    }
}
