/*
 * Drives the main menu, which shows one Panel at a time and browses the cars in Targets with the
 * orbit camera, the stat sliders and the buy or select buttons. Each navigation method first
 * writes the panel, and any level, freeMode or practice flags, to PlayerPrefs and then calls
 * SelectScene. SelectScene reads the stored panel back instead of using its argument, so the last
 * panel also reopens on the next launch. SelectTarget saves the chosen car index and loads either
 * the Game scene or the LevelPractice scene. Ad and reward callbacks change the money or the wheel
 * uses and then refresh the labels through UpdateTextValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIManager : MonoBehaviour
{
    public enum Panel
    {
        Menu,
        Levels,
        CarSelect,
        Market,
        Settings
    }
    /// <summary>
    /// Static, so the count carries over when this menu is loaded again during the same run. It is
    /// used to show an interstitial on every second opening of Levels.
    /// </summary>
    private static int adCount;
    
    
    public bl_CameraOrbit Orbit;
    public bl_SceneLoader Loader;
    public GameObject MenuPanel;
    public GameObject LevelsPanel;
    public GameObject CarSelectPanel;
    public GameObject MarketPanel;
    public GameObject SettingsPanel;
    public GameObject FortunaWheel;
    public GameObject FreeRewardPanel;
    public GameObject OpenAllCarsPanel;
    public GameObject Header;
    public GameObject DeviceLowPanel;
    public List<Text> PlayerCashTexts;
    public Text CarPrice;
    public Text CarTurboPrice;
    public Text BonusMoneyCount;
    public Text textCarName;
    public Slider sliderCarSpeed;
    public Slider sliderCarBrake;
    public Slider sliderCarAccel;
    public GameObject BtnBuy;
    public GameObject BtnBuyTurbo;
    public GameObject BtnSelect;
    [SerializeField]
    private Transform[] Targets;
    /// <summary>
    /// Index into Targets of the car on show. It starts at 0, which matches the car that Start
    /// switches on.
    /// </summary>
    private int CurrentTarget;
    
    private void Awake()
    {
        // Set in Awake so that the shared reference exists before any Start method runs.
        Scripts.uiManager = this;
    }

    private void Start()
    {
        if (Player.IsLowDevice())
        {
            DeviceLowPanel.SetActive(true);
        }

        if (Targets.Length > 0)
            Targets[0].gameObject.SetActive(true);

        Target();

        // With no argument, this reopens whatever panel was last saved in PlayerPrefs, and falls
        // back to Menu only when nothing has been saved yet.
        SelectScene();

        Scripts.GetAudioManager().PlayMusic("BackgroundMusic",.8f);
        Scripts.DefaultSettings();
    }

    private void SelectScene(Panel scene = Panel.Menu)
    {
        ButtonClick();

        // The saved "Panel" key takes priority over the argument, which is only the fallback when
        // the key is missing. This is why every caller saves the key before calling here.
        var newActivePanel = (Panel) PlayerPrefs.GetInt("Panel", (int) scene);
        // The header is shown by default; the Market and Settings cases hide it again below.
        Header.SetActive(true);

        // Every panel and overlay, including the wheel and the reward panel, is hidden so that the
        // switch below leaves exactly one of them visible.
        MenuPanel.SetActive(false);
        LevelsPanel.SetActive(false);
        CarSelectPanel.SetActive(false);
        MarketPanel.SetActive(false);
        SettingsPanel.SetActive(false);
        FortunaWheel.SetActive(false);
        FreeRewardPanel.SetActive(false);
        OpenAllCarsPanel.SetActive(false);
        UpdateTextValues();

        switch (newActivePanel)
        {
            case Panel.Menu:
                MenuPanel.SetActive(true);
                break;
            case Panel.Levels:
                adCount++;
                // On the first visit adCount becomes 1 and no ad is shown. On the second visit it
                // becomes 2 and an interstitial is shown, if an ad manager is registered.
                if (adCount % 2 == 0)
                {
                    if (Scripts.adManager != null)
                    {
                        Scripts.adManager.ShowInterstitial();
                    }
                }

                LevelsPanel.SetActive(true);
                break;
            case Panel.CarSelect:
                // Refreshes only the name and the stat sliders. The buy and select buttons are set
                // by Target.
                if (Targets.Length > 0)
                {
                    ItemPrice info = Targets[CurrentTarget].GetComponent<ItemPrice>();
                    textCarName.text = info.Name;
                    sliderCarSpeed.value = info.Speed;
                    sliderCarBrake.value = info.Brake;
                    sliderCarAccel.value = info.Acceleration;
                }

                CarSelectPanel.SetActive(true);
                break;
            case Panel.Market:
                Header.SetActive(false);
                MarketPanel.SetActive(true);
                break;
            case Panel.Settings:
                Header.SetActive(false);
                SettingsPanel.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The bonus label shows the wheel's daily usage count. Every cash label gets the player's
    /// money formatted with "." as the separator.
    /// </summary>
    public void UpdateTextValues()
    {
        BonusMoneyCount.text = FortuneWheelManager.DailyUsageAmount.ToString();
        foreach (var textItem in PlayerCashTexts)
        {
            textItem.text = GenericFunctionsScript.AddSeparatorInInt(Player.Instance.Money, ".");
        }
    }

    public void Menu()
    {
        PlayerPrefs.SetInt("Panel", (int) Panel.Menu);
        SelectScene(Panel.Menu);
    }

    /// <summary>
    /// Stores the chosen level, then opens car selection with freeMode set to 0.
    /// </summary>
    public void LevelSelect(int level)
    {
        PlayerPrefs.SetInt("level", level);
        CarSelection(0);
    }

    public void CarSelection(int freeMode)
    {
        PlayerPrefs.SetInt("freeMode", freeMode);
        // Clearing practice here makes SelectTarget load the Game scene.
        PlayerPrefs.SetInt("practice", 0);
        PlayerPrefs.SetInt("Panel", (int) Panel.CarSelect);
        SelectScene(Panel.CarSelect);
    }

    public void CarSelectionPractice()
    {
        // With practice set to 1, SelectTarget loads LevelPractice instead of Game.
        PlayerPrefs.SetInt("freeMode", 1);
        PlayerPrefs.SetInt("practice", 1);
        PlayerPrefs.SetInt("Panel", (int) Panel.CarSelect);
        SelectScene(Panel.CarSelect);
    }


    public void Levels()
    {
        PlayerPrefs.SetInt("Panel", (int) Panel.Levels);
        SelectScene(Panel.Levels);
    }

    public void Market()
    {
        PlayerPrefs.SetInt("Panel", (int) Panel.Market);
        SelectScene(Panel.Market);
    }

    public void Settings()
    {
        PlayerPrefs.SetInt("Panel", (int) Panel.Settings);
        SelectScene(Panel.Settings);
    }

    public void SelectTarget()
    {
        Scripts.GetAudioManager().StopMusic("BackgroundMusic");
        // The car is saved by its index in Targets, so the order of Targets has to match what the
        // loaded scene expects.
        PlayerPrefs.SetInt("selectedCar", CurrentTarget);
        if (PlayerPrefs.GetInt("practice", 0) == 0)
            Loader.LoadLevel("Game");
        else
            Loader.LoadLevel("LevelPractice");
    }


    public void ChangeTarget(bool forward)
    {
        ButtonClick();
        // With 3 cars, moving forward from 2 gives 3 % 3 = 0, moving back from 0 gives 2, and
        // moving back from 2 gives 1.
        CurrentTarget = forward ? (CurrentTarget + 1) % Targets.Length : CurrentTarget > 0 ? (CurrentTarget - 1) % Targets.Length : Targets.Length - 1;
        // Every car is hidden first, so only the selected one stays visible.
        foreach (var target in Targets)
            target.gameObject.SetActive(false);
        Targets[CurrentTarget].gameObject.SetActive(true);
        Target();
    }

    private void Target()
    {
        Orbit.SetTarget(Targets[CurrentTarget]);
        var info = Targets[CurrentTarget].GetComponent<ItemPrice>();
        textCarName.text = info.Name;
        sliderCarSpeed.value = info.Speed;
        sliderCarBrake.value = info.Brake;
        sliderCarAccel.value = info.Acceleration;

        // The Buy button shows only for a car with a nonzero price whose GameObject name is not in
        // the player's owned list. BuyCar adds that same name when a purchase succeeds.
        if (info.Price != 0 && !Player.Instance.Cars.Contains(info.gameObject.name))
        {
            CarPrice.text = GenericFunctionsScript.AddSeparatorInInt(info.Price, ".") + "$";
            BtnBuy.SetActive(true);
            BtnSelect.SetActive(false);
        }
        else
        {
            BtnBuy.SetActive(false);

            BtnSelect.SetActive(true);
        }

        // Unlocking all cars overrides the price check and always shows Select.
        if (Player.Instance.UnlockedAllCars)
        {
            BtnBuy.SetActive(false);
            BtnSelect.SetActive(true);
        }
    }

    public void BuyCar()
    {
        var info = Targets[CurrentTarget].GetComponent<ItemPrice>();
        // Money is deducted through AddMoney with a negative amount, and only when the balance
        // covers the price; otherwise only the NoCoin sound plays.
        if (Player.Instance.Money >= info.Price)
        {
            Player.AddMoney(-info.Price);
            UpdateTextValues();
            Scripts.GetAudioManager().PlaySFX("GameCoinCollect");
            Player.AddPlayerCar(info.gameObject.name);
            BtnBuy.SetActive(false);
            BtnSelect.SetActive(true);
        }
        else
        {
            Scripts.GetAudioManager().PlaySFX("NoCoin");
        }
    }

    public void OpenFortunaWheel()
    {
        ButtonClick();
        // setMusicVolume
        Scripts.GetAudioManager().SetMusicVolume("BackgroundMusic",.1f);
        FortunaWheel.SetActive(true);
    }

    public void CloseFortunaWheel()
    {
        ButtonClick();
        // setMusicVolume
        Scripts.GetAudioManager().SetMusicVolume("BackgroundMusic",.8f);
        FortunaWheel.SetActive(false);
    }

    public void OpenFreeReward()
    {
        // Invoked by method name after a delay of 2 seconds, so renaming InvokeFreeReward would
        // quietly stop the reward panel from opening.
        Invoke("InvokeFreeReward", 2);
    }

    private void InvokeFreeReward()
    {
        ButtonClick();
        // CloseFortunaWheel raises the music to 0.8, so the volume is lowered again after it.
        // Swapping these two steps would leave the music loud behind the reward panel.
        CloseFortunaWheel();

        // setMusicVolume
        Scripts.GetAudioManager().SetMusicVolume("BackgroundMusic",.1f);
        FreeRewardPanel.SetActive(true);
    }

    public void CloseFreeReward()
    {
        ButtonClick();
        // setMusicVolume
        Scripts.GetAudioManager().SetMusicVolume("BackgroundMusic",.8f);
        FreeRewardPanel.SetActive(false);
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void WatchVideo()
    {
        // The reward of 500 money is granted only inside the callback handed to the ad manager,
        // not when the button is pressed.
        FindObjectOfType<AdManager>().ShowUnityAdAndEarn(() =>
        {
            Player.AddMoney(500);
            UpdateTextValues();
            Scripts.GetAudioManager().PlaySFX("CoinSound");
        });
    }

    public void WatchVideoEarnWheel()
    {
        FindObjectOfType<AdManager>().ShowUnityAdAndEarn(() =>
        {
            // Adds one wheel use, then swaps the reward panel for the wheel. The music goes to 0.8
            // on closing the panel and back to 0.1 on opening the wheel.
            FortuneWheelManager.DailyUsageAmount++;
            UpdateTextValues();
            CloseFreeReward();
            OpenFortunaWheel();
        });
    }

    public void BuyAllCars()
    {
        ButtonClick();
    }

    public void RestoreCars()
    {
        ButtonClick();
    }

    public void ButtonClick()
    {
        Scripts.GetAudioManager().PlaySFX("ButtonClick");
    }

    public void BestScores()
    {
        Scripts.adManager.OpenLeaderBoard();
    }
}
