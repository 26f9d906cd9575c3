// Stand-in for Unity's runtime services (not Unity itself): time, logging, the application,
// PlayerPrefs in memory, Resources from the build's Resources folder, host-set input, the device
// report, gizmos and the inspector attributes, with the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The last frame's length, scaled by timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);

        private static void Write(object message, LogType type)
        {
            Console.WriteLine(message);
            Application.Report(message?.ToString(), type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Report(string condition, LogType type) => logMessageReceived?.Invoke(condition, "", type);

        /// <summary>There is no player to close: the call is logged.</summary>
        public static void Quit() => Debug.Log("Application.Quit");

        /// <summary>There is no browser: the URL asked for is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    /// <summary>Kept in memory for the run; Host.Reset empties them.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Resources
    {
        /// <summary>The asset of that name from the Resources folder beside the build, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            var asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = path;
            return asset;
        }
    }

    /// <summary>What the player presses; the host sets it, as the device would.</summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> buttons = new HashSet<string>();
        private static readonly HashSet<int> mouseDown = new HashSet<int>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held) buttons.Add(buttonName);
            else buttons.Remove(buttonName);
        }

        /// <summary>The button goes down in the next frame only.</summary>
        public static void PressMouseButton(int button) => mouseDown.Add(button);

        internal static void EndFrame() => mouseDown.Clear();

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            mouseDown.Clear();
        }
    }

    public static class SystemInfo
    {
        /// <summary>The device's memory in MB: this machine's, unless the host reports another device.</summary>
        public static int systemMemorySize { get; set; } = DeviceMemory();

        internal static int DeviceMemory() => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
    }

    /// <summary>There is no Scene view: what would be drawn is logged.</summary>
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) => Debug.Log($"Gizmos.DrawSphere {center} {radius}");
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
