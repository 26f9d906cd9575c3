// The start: the host's part of a Unity player for the menu and one race. The game's own classes do
// the work; this presses the buttons and the throttle, and prints what the screens show.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main()
    {
        bool failed = false;
        Application.logMessageReceived += (condition, stackTrace, type) => failed |= type == LogType.Exception;
        SceneManager.LoadScene("CarSelect");
        Scenes.Run(0.1f);
        UIManager menu = Scripts.uiManager;
        Console.WriteLine($"Menu panel: {menu.MenuPanel.activeSelf}, cash {menu.PlayerCashTexts[0].text}$");
        menu.Levels();
        menu.LevelSelect(1);
        menu.ChangeTarget(true);
        Console.WriteLine($"Car: {menu.textCarName.text}, price {menu.CarPrice.text}");
        menu.BuyCar();
        Console.WriteLine($"Buy with {menu.PlayerCashTexts[0].text}$: bought {menu.BtnSelect.activeSelf}");
        while (Player.Instance.Money < 1500)
            menu.WatchVideo();
        Console.WriteLine($"After rewarded videos: cash {menu.PlayerCashTexts[0].text}$");
        menu.BuyCar();
        Console.WriteLine($"Bought: cash {menu.PlayerCashTexts[0].text}$, cars owned: {string.Join(", ", Player.Instance.Cars)}");
        menu.SelectTarget();
        Scenes.Run(3f);
        GameManager game = Scripts.gameManager;
        Console.WriteLine("GO");
        Input.SetAxis("Vertical", 1f);
        for (int second = 1; !game.resultsButtons.activeSelf && !game.gameOverButtons.activeSelf && second < 60; second++)
        {
            Scenes.Run(1f);
            if (game.gamePanel.activeSelf)
                Console.WriteLine($"{second,2} s: speed {game.speedText.text} km/h, goal {game.remainingDistanceText.text}, time {game.timeText.text}, money {game.moneyTotalText.text}");
        }
        Input.SetAxis("Vertical", 0f);
        if (game.resultsPanel.activeSelf)
            Console.WriteLine($"Results: pick-ups {game.resultsBonusMoney.text}$, time left {game.resultsTimeExtra.text}, time bonus {game.resultsTimeBonus.text}$, total {game.resultsTotalMoney.text}$");
        else
            Console.WriteLine($"Game over: {game.gameOverPanel.activeSelf}");
        game.Menu();
        Scenes.Run(0.1f);
        Console.WriteLine($"Menu panel: {Scripts.uiManager.MenuPanel.activeSelf}, cash {Scripts.uiManager.PlayerCashTexts[0].text}$");
        return failed ? 1 : 0;
    }
}
