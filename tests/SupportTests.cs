/*
 * These tests call AudioManager, Player and GenericFunctionsScript directly, with no scene loaded
 * except in the music check. They show that muting applies to sounds started later, that music
 * survives a scene load, and that player data starts fresh and is written to PlayerPrefs. They
 * also cover thousands grouping and M:SS time formatting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>What the jobs rest on: audio, player data and the text helpers.</summary>
public class SupportTests : SceneTest
{
    [Fact]
    public void SoundsPlayByNameMutingHoldsForLaterSoundsAndMusicOutlivesSceneLoads()
    {
        AudioManager audio = Scripts.GetAudioManager();
        // Muting before PlaySFX still leaves the new Victory source muted. Music is not muted and
        // loops.
        audio.MuteSFX(true);
        audio.PlaySFX("Victory");
        audio.PlayMusic("BackgroundMusic", 0.5f);
        Assert.Equal((true, false, true), (Source("Victory").mute, Source("BackgroundMusic").mute, Source("BackgroundMusic").loop));
        audio.MuteSFX(false);
        Assert.False(Source("Victory").mute);
        // After the Game scene loads, the BackgroundMusic source is still found and playing, and
        // StopAllSFX leaves it alone.
        SceneManager.LoadScene("Game");
        audio.SetMusicVolume("BackgroundMusic", 0.2f);
        Assert.Equal(0.2f, Source("BackgroundMusic").volume);
        audio.StopAllSFX();
        Assert.Equal((false, true), (Playing("Victory"), Playing("BackgroundMusic")));
        audio.StopMusic("BackgroundMusic");
        Assert.False(Playing("BackgroundMusic"));
    }

    [Fact]
    public void PlayerDataStartsFreshAndIsKeptInPlayerPrefs()
    {
        // Fresh data means no money, level 1 and both sound and music on.
        Assert.Equal((0, 1, true, true), (Player.Instance.Money, Player.Instance.LastLevel, Player.Instance.SfxStatus, Player.Instance.MusicStatus));
        Assert.Empty(Player.Instance.Cars);
        Player.AddMoney(300);
        // A negative amount subtracts, so 300 − 100 leaves 200, which is written to PlayerPrefs
        // "Money".
        Player.AddMoney(-100);
        Player.AddPlayerCar("Racer");
        Player.AddPlayerCar("Downhill");
        Player.SetLastLevel(4);
        Assert.Equal((200, 4), (PlayerPrefs.GetInt("Money"), Player.Instance.LastLevel));
        Assert.Equal(new[] { "Racer", "Downhill" }, Player.Instance.Cars);
        // The low-device cutoff lies between 1024 and 4096 MB.
        SystemInfo.systemMemorySize = 4096;
        Assert.False(Player.IsLowDevice());
        SystemInfo.systemMemorySize = 1024;
        Assert.True(Player.IsLowDevice());
    }

    [Fact]
    public void MoneyIsGroupedByThousandsAndTimeShownAsMinutesAndSeconds()
    {
        // The separator goes every three digits counted from the right, and a minus sign stays in
        // front.
        Assert.Equal("12.345", GenericFunctionsScript.AddSeparatorInInt(12345, "."));
        Assert.Equal("1.234.567", GenericFunctionsScript.AddSeparatorInInt(1234567, "."));
        Assert.Equal("999", GenericFunctionsScript.AddSeparatorInInt(999, "."));
        Assert.Equal("-1.500", GenericFunctionsScript.AddSeparatorInInt(-1500, "."));
        Assert.Equal("0:18", GenericFunctionsScript.ConvertTimeToStringMSS(18000));
        // The input is in milliseconds, and leftover milliseconds are dropped: 65999 gives 65 s,
        // shown as "1:05".
        Assert.Equal("1:05", GenericFunctionsScript.ConvertTimeToStringMSS(65999));
    }
}
