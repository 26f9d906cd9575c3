/*
 * These tests load the "Game" scene with StartRace, advance it with Scenes.Run in quarter-second
 * frames where timing matters, and read GameManager's panels, HUD texts, Player data and
 * PlayerPrefs. Each timing check brackets a transition between two frames, for example controls
 * still hidden at 3.0 s and shown at 3.25 s. The alias below types the menu-exit callbacks that
 * the pause test runs against a fresh GameManager after each reload.
 */
using Action = System.Action<GameManager>;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The race of scene "Game", in frames of a quarter second where timing counts.</summary>
public class RaceTests : SceneTest
{
    [Fact]
    public void TheBikeStartsAtASpawnPointWithTheGoalAtLeast150mAwayAndControlsAfterTheCountdown()
    {
        // Index 2 spawns the Downhill bike, the same index the menu uses for that car.
        PlayerPrefs.SetInt("selectedCar", 2);
        GameManager game = StartRace(0.25f, 0.25f);
        Assert.Equal("Downhill(Clone)", Bike.name);
        Vector3[] spawns = game.spawnPointsParent.Cast<Transform>().Select(t => t.position).ToArray();
        Vector3 goal = GameObject.Find("LevelEnd(Clone)").transform.position;
        // The bike and the goal each sit on a point under spawnPointsParent, at least 150 apart.
        Assert.Contains(Bike.transform.position, spawns);
        Assert.Contains(goal, spawns);
        Assert.True(Vector3.Distance(Bike.transform.position, goal) >= 150f);
        // The camera switcher and the map both follow the spawned bike.
        Assert.Same(Bike.transform, Object.FindObjectOfType<camSwitcher>().cameraTarget);
        Assert.Same(Bike, game.map.m_Target);
        Assert.True(Playing("Ambiance"));
        // StartRace already ran 0.25 s. At 3.0 s in total the controls are still hidden, and at
        // 3.25 s they are shown, so the countdown ends between the two.
        Scenes.Run(2.75f, 0.25f);
        Assert.False(game.mobileControls.activeSelf);
        Scenes.Run(0.25f, 0.25f);
        Assert.True(game.mobileControls.activeSelf);
    }

    [Fact]
    public void TheHudShowsSpeedDistanceToTheGoalAndTimeLeft()
    {
        // Starting at 3.25 s means the countdown is over and the throttle input takes effect.
        GameManager game = StartRace(3.25f, 0.25f);
        Input.SetAxis("Vertical", 1f);
        Scenes.Run(2f, 0.25f);
        float distance = Vector3.Distance(Bike.transform.position, GameObject.Find("LevelEnd(Clone)").transform.position);
        Assert.Equal(Hub.speed, game.speedText.text);
        // The remaining distance is rounded to whole metres, followed by " m".
        Assert.Equal($"{distance:0} m", game.remainingDistanceText.text);
        Assert.Equal("0:16", game.timeText.text);
    }

    [Fact]
    public void RunningOutOfTimeEndsInGameOverAndItsButtonsThreeSecondsLater()
    {
        GameManager game = StartRace(0.25f, 0.25f);
        // Cutting the target time to 1000 makes the clock run out within the next 4 s of frames.
        game.missionTargetTime = 1000;
        Scenes.Run(4f, 0.25f);
        Assert.Equal("0:00", game.timeText.text);
        Assert.False(game.gamePanel.activeSelf);
        Assert.False(game.mobileControls.activeSelf);
        // The game-over panel appears between 7.0 s and 7.25 s of scene time. Its buttons follow 3
        // s later.
        Scenes.Run(2.75f, 0.25f);
        Assert.False(game.gameOverPanel.activeSelf);
        Scenes.Run(0.25f, 0.25f);
        Assert.True(game.gameOverPanel.activeSelf);
        Assert.True(Playing("GameOver"));
        Assert.Contains(("Advertisement.Show video", LogType.Log), logs);
        Assert.False(game.gameOverButtons.activeSelf);
        Scenes.Run(3f, 0.25f);
        Assert.True(game.gameOverButtons.activeSelf);
    }

    [Fact]
    public void TheGoalPaysPickUpsAndSixPerSecondLeftAndUnlocksTheNextLevel()
    {
        GameManager game = StartRace(3.25f, 0.25f);
        Scenes.Run(1f, 0.25f);
        // The pickup's trigger is called directly, and the goal's through SendMessage, which
        // reaches the handler whatever its access.
        Object.FindObjectOfType<PowerUp>().OnTriggerEnter(Bike.GetComponent<Collider>());
        Object.FindObjectOfType<LevelEnd>().SendMessage("OnTriggerEnter", Bike.GetComponent<Collider>());
        Assert.False(game.gamePanel.activeSelf);
        // Finishing level 1 raises LastLevel and the stored level to 2.
        Assert.Equal(2, Player.Instance.LastLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Scenes.Run(7.5f, 0.25f);
        Assert.True(game.resultsPanel.activeSelf);
        Assert.True(Playing("Victory"));
        // The pickup earns 100 and the 17 seconds left pay 6 each, 102, so the total and the
        // player's money are 202.
        Assert.Equal("100", game.resultsBonusMoney.text);
        Assert.Equal("17S", game.resultsTimeExtra.text);
        Assert.Equal("102", game.resultsTimeBonus.text);
        Assert.Equal("202", game.resultsTotalMoney.text);
        Assert.Equal(202, Player.Instance.Money);
        Assert.False(game.resultsButtons.activeSelf);
        Scenes.Run(3f, 0.25f);
        Assert.True(game.resultsButtons.activeSelf);
    }

    [Fact]
    public void ReplayingAnEarlierLevelUnlocksNoNewOne()
    {
        // LastLevel is already above the level played. Results still stores 2 as the next level
        // but does not lower LastLevel.
        Player.SetLastLevel(3);
        GameManager game = StartRace();
        game.Results();
        Assert.Equal(3, Player.Instance.LastLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void PauseStopsTimeAndTheMenuButtonsStoreTheirPanelAndLoadTheMenu()
    {
        GameManager game = StartRace();
        game.PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.pausePanel.activeSelf);
        Assert.False(game.gamePanel.activeSelf);
        game.UnPauseGame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.pausePanel.activeSelf);
        int handle = SceneManager.GetActiveScene().handle;
        game.PauseGame();
        // Restart resets the time scale from the pause and reloads Game as a new scene with a new
        // handle. The old GameManager is destroyed, so Unity's bool conversion gives false.
        game.Restart();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.NotEqual(handle, SceneManager.GetActiveScene().handle);
        Assert.False(game);
        // Each exit pairs with the panel index it stores for the menu: Menu 0, levels 1, car
        // select 2, market 3.
        var exits = new (Action exit, int panel)[] { (g => g.Menu(), 0), (g => g.LevelSelect(), 1), (g => g.CarSelection(), 2), (g => g.Market(), 3) };
        foreach (var (exit, panel) in exits)
        {
            // One frame lets the reloaded Game scene start before Scripts.gameManager is used.
            Scenes.Run(0.05f);
            Scripts.gameManager.PauseGame();
            exit(Scripts.gameManager);
            // Every exit also resets the time scale, which PauseGame had set to 0.
            Assert.Equal((panel, "CarSelect", 1f), (PlayerPrefs.GetInt("Panel"), SceneManager.GetActiveScene().name, Time.timeScale));
            SceneManager.LoadScene("Game");
        }
    }

    [Fact]
    public void AVideoWatchedOnResultsOrGameOverPays500AndDisablesItsButton()
    {
        GameManager game = StartRace();
        // The results video pays 500, disables its button and relabels the button's first child
        // "+500$".
        game.WatchVideoResults();
        Assert.Equal(500, Player.Instance.Money);
        Assert.False(game.btnReulstsWatchVideo.interactable);
        Assert.Equal("+500$", game.btnReulstsWatchVideo.transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(Playing("CoinSound"));
        // The game-over video adds another 500, bringing the total to 1000.
        game.WatchVideoGameOver();
        Assert.Equal(1000, Player.Instance.Money);
        Assert.False(game.btnGameOverWatchVideo.interactable);
    }

    [Fact]
    public void FreeModeHidesTimeAndMoneyButShowsSpeedAndEndsOnACrash()
    {
        // In free mode the timer and money groups are hidden, and the speed text still updates.
        PlayerPrefs.SetInt("freeMode", 1);
        GameManager game = StartRace(3.25f, 0.25f);
        Assert.False(game.timeText.transform.parent.gameObject.activeSelf);
        Assert.False(game.moneyTotalText.transform.parent.gameObject.activeSelf);
        Input.SetAxis("Vertical", 1f);
        Scenes.Run(1f, 0.25f);
        Input.SetAxis("Vertical", 0f);
        // After 1 s of throttle and 20 s of coasting the speed reads 14. The timer text stays
        // empty and the race keeps going.
        Scenes.Run(20f, 0.25f);
        Assert.Equal("14", game.speedText.text);
        Assert.Equal("", game.timeText.text);
        Assert.True(game.gamePanel.activeSelf);
        // Tipping the bike 90° about its forward axis ends the race within one frame.
        Bike.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        Scenes.Run(0.25f, 0.25f);
        Assert.False(game.gamePanel.activeSelf);
    }
}
