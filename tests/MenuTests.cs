/*
 * These tests drive the car-select menu's UIManager the way its buttons would, calling panel,
 * browsing, buying, wheel and reward methods right after OpenMenu loads the scene. Assertions read
 * panel active flags, UI texts, Player data, PlayerPrefs, which audio clips are playing and the
 * log lines that SceneTest captures. The base class resets everything before each test, so money
 * starts at 0, no car is bought and the interstitial count starts over.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu of scene "CarSelect".</summary>
public class MenuTests : SceneTest
{
    [Fact]
    public void PanelsSwitchSoOneShowsAndEverySecondLevelsVisitShowsAnInterstitial()
    {
        UIManager ui = OpenMenu();
        // The order here is menu, levels, car select, market, settings, and every boolean array
        // below compares against the panels in that same order.
        GameObject[] panels = { ui.MenuPanel, ui.LevelsPanel, ui.CarSelectPanel, ui.MarketPanel, ui.SettingsPanel };
        Assert.Equal(new[] { true, false, false, false, false }, panels.Select(p => p.activeSelf));
        // Both texts read "0" because the base class cleared all player data and wheel usage
        // before the test.
        Assert.Equal(("0", "0"), (ui.PlayerCashTexts[0].text, ui.BonusMoneyCount.text));
        Assert.True(Playing("BackgroundMusic"));
        ui.Market();
        Assert.Equal(new[] { false, false, false, true, false }, panels.Select(p => p.activeSelf));
        // Market and Settings both hide the shared header, and Levels shows it again.
        Assert.False(ui.Header.activeSelf);
        ui.Settings();
        Assert.Equal(new[] { false, false, false, false, true }, panels.Select(p => p.activeSelf));
        Assert.False(ui.Header.activeSelf);
        ui.Levels();
        // A first Levels visit shows no ad. Leaving through Menu and coming back logs exactly one
        // ad, so the interstitial shows on every second visit.
        Assert.DoesNotContain(("Advertisement.Show video", LogType.Log), logs);
        ui.Menu();
        ui.Levels();
        Assert.Single(logs, ("Advertisement.Show video", LogType.Log));
        Assert.Equal(new[] { false, true, false, false, false }, panels.Select(p => p.activeSelf));
        Assert.True(ui.Header.activeSelf);
    }

    [Fact]
    public void StartOpensTheSavedPanelWithThePlayersSoundSettingsAndTheLowDevicePanel()
    {
        // Panel 2 is the car-select panel, which is the same index that GameManager.CarSelection
        // stores in RaceTests. SfxStatus 0 mutes sound effects such as ButtonClick but leaves
        // music unmuted.
        PlayerPrefs.SetInt("Panel", 2);
        PlayerPrefs.SetInt("SfxStatus", 0);
        // 1024 MB counts as a low device, as SupportTests shows, so DeviceLowPanel opens at start.
        SystemInfo.systemMemorySize = 1024;
        UIManager ui = OpenMenu();
        Assert.True(ui.CarSelectPanel.activeSelf);
        Assert.False(ui.MenuPanel.activeSelf);
        Assert.True(ui.DeviceLowPanel.activeSelf);
        Assert.True(Source("ButtonClick").mute);
        Assert.False(Source("BackgroundMusic").mute);
    }

    [Fact]
    public void BrowsingWrapsAndShowsTheCarAndBuyingNeedsTheMoney()
    {
        UIManager ui = OpenMenu();
        // Targets is non-public and is read by reflection, so renaming it breaks this test.
        var cars = (Transform[])typeof(UIManager).GetField("Targets", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ui);
        // Stepping back from the first car wraps to the last one, index 2 of three. Only that car
        // is active, and it becomes the orbit camera's target.
        ui.ChangeTarget(false);
        Assert.Equal(new[] { false, false, true }, cars.Select(c => c.gameObject.activeSelf));
        Assert.Same(cars[2], ui.Orbit.Target);
        Assert.Equal(("Downhill", 7f), (ui.textCarName.text, ui.sliderCarSpeed.value));
        // The price is grouped with a "." separator, so 3000 shows as "3.000$". Car 2 is not
        // owned, so Buy shows and Select hides.
        Assert.Equal(("3.000$", true, false), (ui.CarPrice.text, ui.BtnBuy.activeSelf, ui.BtnSelect.activeSelf));
        // Stepping forward from index 2 wraps to index 0, Classic, which counts as owned, so
        // Select replaces Buy.
        ui.ChangeTarget(true);
        Assert.Equal(("Classic", false, true), (ui.textCarName.text, ui.BtnBuy.activeSelf, ui.BtnSelect.activeSelf));
        // This moves to index 1, Racer. With 1000 the purchase fails: NoCoin plays and the money
        // is untouched.
        ui.ChangeTarget(true);
        Player.AddMoney(1000);
        ui.BuyCar();
        Assert.True(Playing("NoCoin"));
        Assert.Equal(1000, Player.Instance.Money);
        Assert.True(ui.BtnBuy.activeSelf);
        Player.AddMoney(1000);
        ui.BuyCar();
        // At 2000 the purchase goes through and leaves 500, so Racer costs 1500. The car is added
        // to Player.Cars and Select replaces Buy.
        Assert.Equal(("500", 500), (ui.PlayerCashTexts[0].text, Player.Instance.Money));
        Assert.Equal(new[] { "Racer" }, Player.Instance.Cars);
        Assert.Equal((false, true), (ui.BtnBuy.activeSelf, ui.BtnSelect.activeSelf));
    }

    [Fact]
    public void LevelSelectOpensCarSelectAndSelectLoadsTheRaceOrPractice()
    {
        UIManager ui = OpenMenu();
        // LevelSelect stores the level under PlayerPrefs "level" and then opens car select.
        ui.LevelSelect(3);
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.True(ui.CarSelectPanel.activeSelf);
        // One step forward from index 0 makes SelectTarget store selectedCar 1, load "Game" and
        // stop the menu music.
        ui.ChangeTarget(true);
        ui.SelectTarget();
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.False(Playing("BackgroundMusic"));
        ui = OpenMenu();
        // CarSelectionPractice makes the next SelectTarget load LevelPractice instead of Game.
        ui.CarSelectionPractice();
        ui.SelectTarget();
        Assert.Equal("LevelPractice", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheWheelLowersTheMusicAndTheFreeRewardReplacesItTwoSecondsLater()
    {
        UIManager ui = OpenMenu();
        ui.OpenFortunaWheel();
        // Opening the wheel drops the music volume to 0.1, and closing it brings the volume back
        // to 0.8.
        Assert.Equal((true, 0.1f), (ui.FortunaWheel.activeSelf, Source("BackgroundMusic").volume));
        ui.CloseFortunaWheel();
        Assert.Equal((false, 0.8f), (ui.FortunaWheel.activeSelf, Source("BackgroundMusic").volume));
        ui.OpenFortunaWheel();
        ui.OpenFreeReward();
        // The free reward takes over about two seconds later. At 1.9 s the wheel is still open,
        // and by 2.1 s it has given way to the reward panel.
        Scenes.Run(1.9f);
        Assert.Equal((true, false), (ui.FortunaWheel.activeSelf, ui.FreeRewardPanel.activeSelf));
        Scenes.Run(0.2f);
        Assert.Equal((false, true), (ui.FortunaWheel.activeSelf, ui.FreeRewardPanel.activeSelf));
    }

    [Fact]
    public void RewardedVideosPay500OrOneMoreWheelSpin()
    {
        UIManager ui = OpenMenu();
        // WatchVideo credits 500 at once, updates the cash text and plays CoinSound.
        ui.WatchVideo();
        Assert.Equal(("500", 500), (ui.PlayerCashTexts[0].text, Player.Instance.Money));
        Assert.True(Playing("CoinSound"));
        // The panel is opened by hand so that WatchVideoEarnWheel can be seen to close it.
        ui.FreeRewardPanel.SetActive(true);
        ui.WatchVideoEarnWheel();
        // The wheel spin raises DailyUsageAmount from 0 to 1, shows the count in BonusMoneyCount
        // and reopens the wheel.
        Assert.Equal((1, "1"), (FortuneWheelManager.DailyUsageAmount, ui.BonusMoneyCount.text));
        Assert.Equal((true, false), (ui.FortunaWheel.activeSelf, ui.FreeRewardPanel.activeSelf));
    }

    [Fact]
    public void LinksOpenTheUrlAndTheLeaderboardAndTheCarPurchaseButtonsOnlyClick()
    {
        UIManager ui = OpenMenu();
        ui.OpenUrl("https://example.org/more-games");
        ui.BestScores();
        // OpenUrl and BestScores are only observable through the log lines they produce.
        Assert.Contains(("Application.OpenURL https://example.org/more-games", LogType.Log), logs);
        Assert.Contains(("Social.ShowLeaderboardUI", LogType.Log), logs);
        // Stopping all SFX first drops the clicks of earlier calls, so a playing ButtonClick must
        // come from the two purchase buttons.
        Scripts.GetAudioManager().StopAllSFX();
        ui.BuyAllCars();
        ui.RestoreCars();
        Assert.True(Playing("ButtonClick"));
        // Neither button changes the owned cars or the unlock-all flag.
        Assert.Empty(Player.Instance.Cars);
        Assert.False(Player.Instance.UnlockedAllCars);
    }
}
