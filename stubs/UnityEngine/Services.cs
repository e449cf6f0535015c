// Stand-in for Unity's player services: Time, Application and scene loads, Input, PlayerPrefs, Debug,
// Screen, Cursor and QualitySettings. They hold values; the host sets the input and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        static float _timeScale = 1f;
        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        /// <summary>Set once the game asks to quit.</summary>
        public static bool quit;

        // A load takes effect at the end of the frame, as in Unity.
        public static void LoadLevel(string name) { LoadLevelAsync(name).progress = 0.9f; }
        public static void LoadLevel(int index) { LoadLevelAsync(index).progress = 0.9f; }
        public static AsyncOperation LoadLevelAsync(string levelName) { return LoadLevelAsync(Array.IndexOf(Host.scenes, levelName)); }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            if (index < 0 || index >= Host.scenes.Length) throw new ArgumentException("Scene " + index + " is not in the build list.");
            AsyncOperation op = new AsyncOperation { index = index };
            Host.loads.Add(op);
            return op;
        }
        /// <summary>
        /// Unity's Application.Quit closes the player, while this stub only sets quit and logs a
        /// line, so the caller keeps running after it.
        /// </summary>
        public static void Quit() { quit = true; Debug.Log("Application.Quit"); }
        public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int index;
        bool _allow = true;
        public bool allowSceneActivation { get { return _allow; } set { _allow = value; } }
        public bool isDone { get; private set; }
        public float progress { get; internal set; }

        // Loads over two frames, waits at 0.9 while activation is held back, then loads the scene.
        internal void Advance()
        {
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.45f); return; }
            if (!_allow) return;
            Host.loads.Remove(this);
            Host.LoadScene(index);
            progress = 1f;
            isDone = true;
        }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), next = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static HashSet<int> mouseNext = new HashSet<int>(), mouseNextUp = new HashSet<int>();
        static HashSet<int> mouseDown = new HashSet<int>(), mouseUp = new HashSet<int>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        internal static string[] joysticks = new string[0];

        internal static void BeginFrame()
        {
            down = next; up = nextUp; mouseDown = mouseNext; mouseUp = mouseNextUp;
            next = new HashSet<KeyCode>(); nextUp = new HashSet<KeyCode>(); mouseNext = new HashSet<int>(); mouseNextUp = new HashSet<int>();
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown.Clear(); mouseUp.Clear(); }
        internal static void Clear()
        {
            held.Clear(); next.Clear(); nextUp.Clear(); mouseNext.Clear(); mouseNextUp.Clear(); EndFrame();
            axes.Clear(); mouse = Vector3.zero; joysticks = new string[0];
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// Unity's anyKey also counts held mouse buttons, but this stub looks only at keys and
        /// ignores mouse buttons.
        /// </summary>
        public static bool anyKey { get { return held.Count > 0 || down.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown.Count > 0; } }
        /// <summary>
        /// An axis name that is not in axes gives 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }
        public static Vector3 mousePosition { get { return mouse; } }
        public static string[] GetJoystickNames() { return joysticks; }
    }

    public enum KeyCode
    {
        Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        C = 99, E = 101, F = 102, H = 104, I = 105, J = 106, K = 107, L = 108, O = 111, P = 112, R = 114, W = 119,
        Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton7 = 337,
        Joystick1Button6 = 356, Joystick1Button8 = 358, Joystick1Button9 = 359,
    }

    // Typed values with Unity's defaults, kept in a file under the user's home so they survive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string file
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/playerprefs"); }
        }

        internal static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        /// <summary>Reads the file again at the next access, as a restarted player would.</summary>
        public static void Reload() { values = null; }

        /// <summary>
        /// Every Set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
            File.WriteAllLines(file, lines.ToArray());
        }

        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s" + value); }
        public static float GetFloat(string key) { string v = Get(key); return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : 0f; }
        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key); return v != null && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key) { string v = Get(key); return v != null && v[0] == 's' ? v.Substring(1) : ""; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    // The player keeps the resolution and fullscreen state in its PlayerPrefs and starts with them.
    public static class Screen
    {
        static int _width = 1280, _height = 720;
        static bool _fullScreen;
        public static int width { get { return _width; } }
        public static int height { get { return _height; } }
        public static bool fullScreen
        {
            get { return _fullScreen; }
            set { _fullScreen = value; PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", value ? 1 : 0); }
        }
        public static Resolution[] resolutions
        {
            // Always the same two modes in this stub, unlike Unity, which lists the modes the
            // monitor supports.
            get { return new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
        }
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width; _height = height; fullScreen = fullscreen;
            PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
        }
        internal static void Reset()
        {
            _width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1280);
            _height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 720);
            _fullScreen = PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") == 1;
        }
    }

    public static class Cursor
    {
        static bool _visible = true;
        public static bool visible { get { return _visible; } set { _visible = value; } }
    }

    public enum ShadowProjection { CloseFit = 0, StableFit = 1 }

    public static class QualitySettings
    {
        static int level = 5;
        /// <summary>
        /// A fixed list of six names here, whereas Unity returns the quality levels set up in the
        /// project.
        /// </summary>
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; PlayerPrefs.SetInt("UnityGraphicsQuality", index); }
        internal static void Reset() { level = PlayerPrefs.GetInt("UnityGraphicsQuality", 5); }
        public static ShadowProjection shadowProjection { get; set; }
    }
}
