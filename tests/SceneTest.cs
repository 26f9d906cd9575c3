/*
 * Every test starts from a fresh game: the constructor resets the host's objects, PlayerPrefs,
 * time and input, and sets every writable static in the game assembly to null. It also subscribes
 * to Unity's log so that tests can assert on log lines. Dispose unsubscribes and then fails the
 * test if any exception was logged. The helpers load a scene and advance it before returning its
 * manager, and they look up audio by clip name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the game: the stand-in's objects, PlayerPrefs, time and input are reset
/// and the game's statics cleared. An exception in any engine callback fails the test.
/// </summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// This holds every message logged during the test, each with its type, in arrival order.
    /// </summary>
    protected readonly List<(string text, LogType type)> logs = new List<(string, LogType)>();

    protected SceneTest()
    {
        Host.Reset();
        // Readonly and const fields are skipped. All other statics, such as Scripts' managers,
        // bicycle_code's speed and wheel usage, start over.
        foreach (FieldInfo field in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!field.IsInitOnly && !field.IsLiteral)
                field.SetValue(null, null);
        Application.logMessageReceived += Log;
    }

    private void Log(string condition, string stackTrace, LogType type) => logs.Add((condition, type));

    public void Dispose()
    {
        Application.logMessageReceived -= Log;
        // Exceptions thrown in engine callbacks do not reach the test, so they are caught here
        // from the log after the test body has run.
        Assert.DoesNotContain(logs, log => log.type == LogType.Exception);
    }

    protected static GameObject Bike => GameObject.FindGameObjectWithTag("Player");

    protected static controlHub Hub => GameObject.Find("gameScenario").GetComponent<controlHub>();

    protected static GameManager StartRace(float seconds = 0.05f, float step = 0.05f)
    {
        SceneManager.LoadScene("Game");
        Scenes.Run(seconds, step);
        return Scripts.gameManager;
    }

    protected static UIManager OpenMenu()
    {
        SceneManager.LoadScene("CarSelect");
        Scenes.Run(0.05f);
        return Scripts.uiManager;
    }

    /// <summary>
    /// Source throws when no source has the clip. Playing returns false instead.
    /// </summary>
    protected static AudioSource Source(string clip) => UnityEngine.Object.FindObjectsOfType<AudioSource>().First(s => s.clip != null && s.clip.name == clip);

    protected static bool Playing(string clip) => UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
}
