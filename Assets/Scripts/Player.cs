using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's saved data, kept in PlayerPrefs.
/// </summary>
public class Player
{
    public static readonly Player Instance = new Player();

    public int Money
    {
        get { return PlayerPrefs.GetInt("Money", 0); }
    }

    /// <summary>
    /// The names of the cars owned.
    /// </summary>
    public List<string> Cars
    {
        get { return PlayerPrefs.GetString("Cars", "").Split(',').Where(car => car != "").ToList(); }
    }

    /// <summary>
    /// Set only by buying all the cars; nothing in this game buys them, so it stays false.
    /// </summary>
    public bool UnlockedAllCars { get; }

    public int LastLevel
    {
        get { return PlayerPrefs.GetInt("LastLevel", 1); }
    }

    public bool SfxStatus
    {
        get { return PlayerPrefs.GetInt("SfxStatus", 1) == 1; }
    }

    public bool MusicStatus
    {
        get { return PlayerPrefs.GetInt("MusicStatus", 1) == 1; }
    }

    /// <summary>
    /// A negative amount takes money away.
    /// </summary>
    public static void AddMoney(int amount)
    {
        PlayerPrefs.SetInt("Money", Instance.Money + amount);
    }

    public static void SetLastLevel(int level)
    {
        PlayerPrefs.SetInt("LastLevel", level);
    }

    public static void AddPlayerCar(string name)
    {
        PlayerPrefs.SetString("Cars", string.Join(",", Instance.Cars.Append(name)));
    }

    /// <summary>
    /// Devices with less than 2 GB of memory count as low.
    /// </summary>
    public static bool IsLowDevice()
    {
        return SystemInfo.systemMemorySize < 2048;
    }
}
