// Plain stand-in for the engine: time, input, screen, device facts, saved preferences, scene
// loading, the log and analytics. Input, screen and device values are what the host sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// BeginFrame moves what the host queued into the state the Input getters read, and EndFrame
    /// clears the one-frame states, so a press reads as down for one frame. The other services keep
    /// plain values or print through the host.
    /// </summary>
    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public enum KeyCode
    {
        None, Space, Escape, Return, LeftControl, RightControl, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, bool> pendingButtons = new Dictionary<string, bool>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>(), pendingTouches = new List<Touch>();
        static bool? pendingMouse;
        static bool mouseHeld;
        internal static bool[] mouseDown = new bool[3], mouseUp = new bool[3];

        public static Vector3 mousePosition;

        // What the host sends; it takes effect in the next frame.
        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
        public static void SetButton(string name, bool pressed) { pendingButtons[name] = pressed; }
        public static void SetMouseButton(bool pressed) { pendingMouse = pressed; }
        public static void AddTouch(Touch touch) { pendingTouches.Add(touch); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void Clear()
        {
            keys.Clear();
            pendingKeys.Clear();
            held.Clear();
            down.Clear();
            up.Clear();
            pendingButtons.Clear();
            axes.Clear();
            touchList.Clear();
            pendingTouches.Clear();
            pendingMouse = null;
            mouseHeld = false;
            mouseDown[0] = mouseUp[0] = false;
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            keys.UnionWith(pendingKeys);
            pendingKeys.Clear();
            if (pendingMouse.HasValue)
            {
                pendingButtons["MouseClick"] = pendingMouse.Value;
                mouseDown[0] = pendingMouse.Value && !mouseHeld;
                mouseUp[0] = !pendingMouse.Value && mouseHeld;
                mouseHeld = pendingMouse.Value;
                pendingMouse = null;
            }
            foreach (KeyValuePair<string, bool> b in pendingButtons)
            {
                if (b.Value && held.Add(b.Key))
                    down.Add(b.Key);
                if (!b.Value && held.Remove(b.Key))
                    up.Add(b.Key);
            }
            pendingButtons.Clear();
            touchList.AddRange(pendingTouches);
            pendingTouches.Clear();
        }

        internal static void EndFrame()
        {
            keys.Clear();
            down.Clear();
            up.Clear();
            touchList.Clear();
            mouseDown[0] = mouseUp[0] = false;
        }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// An unknown name gives false here, where the engine throws an ArgumentException. Names
        /// are matched to the enum members with case ignored, not to the engine's key names such as
        /// "left ctrl".
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            KeyCode key;
            if (name.Length == 1 && char.IsDigit(name[0]))
                return GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), "Alpha" + name));
            return Enum.TryParse(name, true, out key) && GetKeyDown(key);
        }
        /// <summary>
        /// An undefined button or axis reads as false or 0 here, where the engine throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetButtonUp(string name) { return up.Contains(name); }
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }
        /// <summary>
        /// Only the left button is fed by the host, so other buttons always read false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        // A controller counts as connected once the host has moved one of its axes.
        public static string[] GetJoystickNames() { return axes.Count > 0 ? new[] { "Controller" } : new string[0]; }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize = 8192;
        public static string graphicsDeviceName = "Stand-in Graphics";
    }

    // Kept in memory, typed as the engine's: a key set as a number reads as "" through GetString.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // The stored value whatever its type, for the host to show; null when the key is missing.
        public static object Stored(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? value : null;
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing, so values last only as long as the process, while the engine writes them
        /// to disk.
        /// </summary>
        public static void Save() { }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return Get(key, 0); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }

        static T Get<T>(string key, T fallback)
        {
            object value;
            return values.TryGetValue(key, out value) && value is T ? (T)value : fallback;
        }
    }

    public static class Application
    {
        public static string version = "1.0";

        public static string loadedLevelName { get { return Host.loadedScene; } }

        // The load happens at the end of the frame.
        public static void LoadLevel(int index) { Host.RequestLoad(Host.SceneOf(index)); }
        public static void LoadLevel(string name) { Host.RequestLoad(name); }
        /// <summary>
        /// Only prints through the host, and nothing opens.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("Open URL: " + url); }
        public static void Quit() { Host.Print("Quit"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.loadedScene }; }
        public static void LoadScene(string name) { Host.RequestLoad(name); }
        public static void LoadScene(int index) { Host.RequestLoad(Host.SceneOf(index)); }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string name, IDictionary<string, object> data)
        {
            Host.Print("Analytics: " + name + " " + string.Join(", ", data.Select(d => d.Key + "=" + d.Value)));
        }
    }
}
