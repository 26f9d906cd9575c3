/*
 * Runs one round of the bicycle game. Awake reads the stored level and mode, picks random start
 * and goal spawn points, spawns the selected bike and points the camera and minimap at it. A start
 * coroutine then unlocks input after a countdown, and LateUpdate refreshes the speed, distance and
 * timer until a crash, timeout or reaching the goal ends the round. A win runs a timed results
 * tally that pays money to Player. The remaining public methods are UI handlers for pausing,
 * restarting, leaving to the menu scene and watching rewarded ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public Transform spawnPointsParent;
    /// <summary>
    /// Filled in Awake from the direct children of spawnPointsParent; the chosen start point is
    /// then removed so the goal can't be picked at the same spot.
    /// </summary>
    private List<Transform> spawnPoints = new List<Transform>();
    public List<GameObject> bicycles;
    public GameObject levelEnd;
    public GameObject mobileControls;

    [SeparatorAttribute("UI Settings")]
    public Text moneyTotalText;

    public Text timeText;
    public Text extraText;
    public Text resultsBonusMoney;
    public Text resultsTimeBonus;
    public Text resultsTimeExtra;
    public Text resultsTotalDrift;
    public Text resultsTotalMoney;
    public Text resultsDamageCount;
    public Text resultsDamageTotalMoney;
    public Text speedText;
    public Text remainingDistanceText;
    public Button btnGameOverWatchVideo;
    public Button btnReulstsWatchVideo;

    public GameObject resultsButtons;
    public GameObject gameOverButtons;

    private int totalMoney = 0;
    
    private int freeMode;
    private int level;

    private bool gameOver;
    private bool gameWin;
    private bool gameStart;

    private int remainingTime;
    /// <summary>
    /// Milliseconds, so 18000 is an 18-second budget; AddExtraTime raises it during the round.
    /// </summary>
    public int missionTargetTime = 18000;
    /// <summary>
    /// Milliseconds elapsed since the countdown ended, counted only outside free mode.
    /// </summary>
    private int missionTime;

    private controlHub bicycleControl;

    private Transform startPoint;
    private Transform endPoint;

    /// <summary>
    /// Time scale saved by PauseGame, so unpausing and the scene exits restore the speed that was
    /// active before the pause.
    /// </summary>
    private float pTimeScale = 1f;

    public GameObject GoAnimation;
    public GameObject miniMap;
    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject resultsPanel;
    public GameObject gameOverPanel;
    public bl_SceneLoader Loader;
    public bl_MiniMap map;

    private GameObject player;

    private void Awake()
    {
        mobileControls.SetActive(false);
        Scripts.gameManager = this;
        //reset stuff:
        level = (PlayerPrefs.GetInt("level", 1));
        level -= 1;
        freeMode = PlayerPrefs.GetInt("freeMode", 0);
        // Free mode hides the money and timer displays; UpdateTime is also skipped for it in
        // LateUpdate.
        if (freeMode == 1)
        {
            //freemode, hide money and time:
            timeText.transform.parent.gameObject.SetActive(false);
            moneyTotalText.transform.parent.gameObject.SetActive(false);
        }
        // Free mode too needs the bike, the goal and the controlHub.
        {
            //instantiate spawnpoints
            foreach (Transform sP in spawnPointsParent)
            {
                spawnPoints.Add(sP);
            }
            startPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
            // The stored selectedCar value is used directly as an index into bicycles.
            player = Instantiate(bicycles[PlayerPrefs.GetInt("selectedCar", 0)], startPoint.position, startPoint.rotation);
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<camSwitcher>().cameraTarget = player.transform;
            spawnPoints.Remove(startPoint);
            endPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
            // Keeps drawing goal points until one lies at least 150 units from the start.
            while (Vector3.Distance(startPoint.position, endPoint.position) < 150)
            {
                endPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
            }
            Debug.Log(Vector3.Distance(startPoint.position, endPoint.position));
            Instantiate(levelEnd, endPoint.position, endPoint.rotation);
            map.m_Target = player;
            // Speed and crash state are read from the controlHub on the gameScenario object, not
            // from the spawned bike.
            bicycleControl = GameObject.Find("gameScenario").GetComponent<controlHub>();
        }
    }

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(GameStart());
        Scripts.GetAudioManager().PlaySFX("Ambiance", 0.3f, 100);
    }

    private IEnumerator GameStart() {
        GoAnimation.SetActive(true);
        // LateUpdate returns early until gameStart is set here, so the timer and HUD stay idle for
        // the 3-second countdown.
        yield return new WaitForSeconds(3);
        gameStart = true;
        //I have blocked the controller until GO finishes
        mobileControls.SetActive(true);
        yield return new WaitForSeconds(2);
        // Reached 5 seconds after Start, 2 seconds after the controls appear.
        Destroy(GoAnimation);
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // Once a round has ended, this stops every update, which is also why GameOver can't be
        // triggered twice from here.
        if (gameOver || gameWin || !gameStart)
            return;

        speedText.text = bicycleControl.speed;
        // The "0." format rounds to whole meters, so 152.6 shows as "153 m".
        remainingDistanceText.text = string.Format("{0:0.}", Vector3.Distance(player.transform.position, endPoint.position)) + " m";
        if (freeMode != 1)
        {
            UpdateTime();
        }
        if (bicycleControl.crashed)
        {
            GameOver();
        }
    }

    public void AddExtraMoney(int money)
    {
        extraText.text = "+" + GenericFunctionsScript.AddSeparatorInInt(money, ".") + "$";
        totalMoney += money;
        moneyTotalText.text = GenericFunctionsScript.AddSeparatorInInt(totalMoney, ".");
        extraText.GetComponent<Animator>().SetTrigger("ExtraPlay");
    }

    public void AddExtraTime(int time)
    {
        extraText.text = "+" + time + " Time";
        // Seconds are turned into milliseconds to match missionTargetTime, so +5 adds 5000.
        missionTargetTime += time * 1000;
        extraText.GetComponent<Animator>().SetTrigger("ExtraPlay");
    }

    void UpdateTime() {

        // Frame time is truncated to whole milliseconds, so a 0.0167 s frame adds 16.
        int addTime = (int)(Time.deltaTime * 1000);
        missionTime += addTime;
        remainingTime = missionTargetTime - missionTime;
        // Clamping to zero keeps the display at 0:00 and ends the round in the same frame.
        if (remainingTime <= 0)
        {
            remainingTime = 0;
            GameOver();
        }
        timeText.text = GenericFunctionsScript.ConvertTimeToStringMSS(remainingTime);
    }

    void GameOver()
    {
        // Setting the flag makes Results do nothing afterwards, so touching the goal after a crash
        // pays nothing.
        gameOver = true;
        gamePanel.SetActive(false);
        mobileControls.SetActive(false);
		miniMap.SetActive(false);
        StartCoroutine(GameOverInvoke());
    }

    IEnumerator GameOverInvoke() {
        // The first delay leaves the crash visible before the panel; the second holds back the
        // buttons for 3 more seconds.
        yield return new WaitForSeconds(3);
        Scripts.GetAudioManager().StopAllMusic();
        Scripts.GetAudioManager().PlaySFX("GameOver");
        gameOverPanel.SetActive(true);
        if (Scripts.adManager)
        {
            Scripts.adManager.ShowInterstitial();
        }
        yield return new WaitForSeconds(3);
        gameOverButtons.SetActive(true);

    }

    public void Results()
    {
        // LevelEnd calls this; the flags make repeat calls, and calls after a game over, do nothing.
        if (!gameWin && !gameOver)
        {
            gameWin = true;
            gamePanel.SetActive(false);
            mobileControls.SetActive(false);
			miniMap.SetActive(false);
            NextLevel();
            Invoke("ResultsInvoke", 1);
        }
    }

    void ResultsInvoke() {
        Scripts.GetAudioManager().StopAllMusic();
        Scripts.GetAudioManager().PlaySFX("Victory");
        
        resultsPanel.SetActive(true);
        StartCoroutine(ResultsCalculations());
    }

    IEnumerator ResultsCalculations() {
        yield return new WaitForSeconds(1);
        StartCoroutine(UpdateCoinsAmount(resultsBonusMoney, totalMoney));
        Scripts.GetAudioManager().PlaySFX("GameResultCash");
        yield return new WaitForSeconds(1);
        // Integer division drops partial seconds, and each whole second pays 6, so 7450 ms left
        // gives 7 s and 42.
        int remTime = (remainingTime / 1000);
        int remainingTimeBonusMoney = remTime * 6;
        // Shows the leftover seconds with an "S" suffix, counted up like the money lines.
        StartCoroutine(UpdateCoinsAmount(resultsTimeExtra, remTime, "", "S"));
        StartCoroutine(UpdateCoinsAmount(resultsTimeBonus, remainingTimeBonusMoney));
        Scripts.GetAudioManager().PlaySFX("GameResultCash");
        yield return new WaitForSeconds(1);
        // The drift line always shows a fixed 1000, and that amount isn't part of total.
        StartCoroutine(UpdateCoinsAmount(resultsTotalDrift, 1000));
        Scripts.GetAudioManager().PlaySFX("GameResultCash");
        yield return new WaitForSeconds(1);
        // Only collected money and the time bonus are paid. In free mode remainingTime is never
        // updated, so the bonus there is 0.
        int total = totalMoney + remainingTimeBonusMoney;
        StartCoroutine(UpdateCoinsAmount(resultsTotalMoney, total));
        Scripts.GetAudioManager().PlaySFX("GameResultCash");
        // Money is credited when the total line starts counting, not after the buttons appear.
        Player.AddMoney(total);
        if (Scripts.adManager)
        {
            Scripts.adManager.ShowInterstitial();
        }
        yield return new WaitForSeconds(3);
        resultsButtons.SetActive(true);

    }

    private IEnumerator UpdateCoinsAmount(Text text, int amount, string header = "", string footer = "")
    {
        float elapsedTime = 0;
        float FadeTime = 0.5f;
        while (elapsedTime < FadeTime)
        {
            // Counts from 0 toward amount over half a second, so for 200 at 0.25 s this shows 100.
            int value = (int)Mathf.Floor(Mathf.Lerp(0, amount, elapsedTime / FadeTime));
            text.text = header + GenericFunctionsScript.AddSeparatorInInt(value, ".") + footer;
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The loop stops before the fraction reaches 1, so the exact amount is written here.
        text.text = header + GenericFunctionsScript.AddSeparatorInInt(amount, ".") + footer;
    }

    public void NextLevel()
    {
        int lastLevel = Player.Instance.LastLevel;
        int playerLevel = PlayerPrefs.GetInt("level", 1);
        // LastLevel is advanced only when the level just won is the highest one reached, so
        // replaying level 2 with LastLevel 3 leaves it at 3. The stored level is always
        // incremented so a restart loads the next level.
        if (lastLevel == playerLevel)
        {
            Player.SetLastLevel(lastLevel + 1);
        }
        PlayerPrefs.SetInt("level", playerLevel + 1);
    }
    public void RestartScene()
    {
        Scripts.GetAudioManager().StopAllSFX();
        Loader.LoadLevel("Game");

    }

    public void Quit()
    {
        Application.Quit();
    }

    public void PauseGame()
    {
        pTimeScale = Time.timeScale;
        // The current scale is kept in pTimeScale before freezing, so UnPauseGame restores it and
        // not a fixed 1.
        Time.timeScale = 0;
        gamePanel.SetActive(false);
        pausePanel.SetActive(true);
        miniMap.SetActive(false);
    }
    public void UnPauseGame()
    {
        gamePanel.SetActive(true);
        pausePanel.SetActive(false);
        miniMap.SetActive(true);
        Time.timeScale = pTimeScale;
    }

    public void Restart()
    {
        // Time scale is restored before loading, since a zero scale would otherwise carry into the
        // new scene.
        Time.timeScale = pTimeScale;
        Scripts.GetAudioManager().StopAllSFX();
        RestartScene();
    }

    /// <summary>
    /// These CarSelect exits differ only in the stored Panel, which the menu opens on.
    /// </summary>
    public void CarSelection()
    {
        Time.timeScale = pTimeScale;
        // The menu scene opens on the panel stored here.
        PlayerPrefs.SetInt("Panel", (int) UIManager.Panel.CarSelect);
        Scripts.GetAudioManager().StopAllSFX();

        Loader.LoadLevel("CarSelect");
    }

    public void Menu()
    {
        Time.timeScale = pTimeScale;
        PlayerPrefs.SetInt("Panel", (int) UIManager.Panel.Menu);
        Scripts.GetAudioManager().StopAllSFX();
        Loader.LoadLevel("CarSelect");

    }

    public void LevelSelect()
    {
        Time.timeScale = pTimeScale;
        PlayerPrefs.SetInt("Panel", (int) UIManager.Panel.Levels);
        Scripts.GetAudioManager().StopAllSFX();
        Loader.LoadLevel("CarSelect");

    }

    public void Market()
    {
        Time.timeScale = pTimeScale;
        PlayerPrefs.SetInt("Panel", (int) UIManager.Panel.Market);
        Scripts.GetAudioManager().StopAllSFX();
        Loader.LoadLevel("CarSelect");

    }

    public void WatchVideoResults() {
        FindObjectOfType<AdManager>().ShowUnityAdAndEarn(() => {
            // The reward is given only inside the ad callback, and the button is disabled so it
            // can't pay out again.
            btnReulstsWatchVideo.interactable = false;
            btnReulstsWatchVideo.transform.GetChild(0).GetComponent<Text>().text = "+500$";
            Player.AddMoney(500);
            Scripts.GetAudioManager().PlaySFX("CoinSound");
        });
    }

    public void WatchVideoGameOver()
    {
        FindObjectOfType<AdManager>().ShowUnityAdAndEarn(() => {
            // Same reward flow as WatchVideoResults, using the game-over panel's button.
            btnGameOverWatchVideo.interactable = false;
            btnGameOverWatchVideo.transform.GetChild(0).GetComponent<Text>().text = "+500$";
            Player.AddMoney(500);
            Scripts.GetAudioManager().PlaySFX("CoinSound");
        });
    }
}
