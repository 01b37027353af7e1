// Stand-in for UnityEngine's Application, Screen, Display, Time, Input, PlayerPrefs and Debug:
// plain state that the host sets, with files where the engine keeps them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }
    public enum FullScreenMode { FullScreenWindow, MaximizedWindow, Windowed }

    public static class Application
    {
        static string m_DataPath;
        // settable by the host: tests point it at a temporary folder
        public static string dataPath
        {
            get
            {
                if (m_DataPath == null) m_DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
                Directory.CreateDirectory(m_DataPath);
                return m_DataPath;
            }
            set { m_DataPath = value; }
        }
        public static string temporaryCachePath { get { string p = Path.Combine(Path.GetTempPath(), "unity-cache"); Directory.CreateDirectory(p); return p; } }
        /// <summary>
        /// Always LinuxPlayer in this stub, unlike Unity, which reports the platform the game is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true when the game runs inside the
        /// Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isFocused = true;
        public static int targetFrameRate = -1;
        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static void Quit() { EngineHost.Quit(); }
    }

    public struct DisplayInfo
    {
        public int width, height;
        public string name;
    }

    public class Display
    {
        public int systemWidth, systemHeight;
        public static Display[] displays { get { return Screen.layout.Select(d => new Display { systemWidth = d.info.width, systemHeight = d.info.height }).ToArray(); } }
    }

    public static class Screen
    {
        // the host sets these: the window's size and its display's dpi (MoveToDisplay moves the window)
        public static int width = 1920, height = 1080;
        public static float dpi = 96;
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        // the machine's displays with their dpi, and the one the window is on
        internal static readonly List<(DisplayInfo info, float dpi)> layout = new List<(DisplayInfo info, float dpi)>();
        static int on;
        static Screen() { Reset(); }
        public static bool fullScreen
        {
            get { return fullScreenMode != FullScreenMode.Windowed; }
            set { fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }
        public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
        public static DisplayInfo mainWindowDisplayInfo { get { return layout[on].info; } }
        public static void GetDisplayLayout(List<DisplayInfo> displays) { displays.Clear(); displays.AddRange(layout.Select(d => d.info)); }
        /// <summary>
        /// In this stub the position is ignored, nothing is returned and the window keeps its size,
        /// unlike Unity, which places the window at that position and returns an AsyncOperation. A
        /// display that is not in the layout falls back to the first one, because FindIndex gives
        /// -1 and Math.Max turns it into 0.
        /// </summary>
        public static void MoveMainWindowTo(ref DisplayInfo display, Vector2Int position)
        {
            DisplayInfo to = display;
            on = Math.Max(0, layout.FindIndex(d => d.info.Equals(to)));
        }
        // the host's: the window goes to a display of that size and dpi (a new one unless the machine has one);
        // a full-screen window fills it, a window keeps its size
        public static void MoveToDisplay(int w, int h, float displayDpi)
        {
            on = layout.FindIndex(d => d.info.width == w && d.info.height == h && d.dpi == displayDpi);
            if (on < 0)
            {
                on = layout.Count;
                layout.Add((new DisplayInfo { width = w, height = h, name = "Display " + (on + 1) }, displayDpi));
            }
            dpi = displayDpi;
            if (fullScreen) { width = w; height = h; }
        }
        // the host's defaults again (a fresh engine per test): one 1920x1080 display of 96 dpi
        internal static void Reset()
        {
            layout.Clear();
            on = 0;
            fullScreenMode = FullScreenMode.FullScreenWindow;
            MoveToDisplay(1920, 1080, 96);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand, LeftCommand,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // set by the host before a frame
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            lastKeys.Clear(); lastKeys.UnionWith(keys);
            Array.Copy(buttons, lastButtons, 3);
            axes.Remove("Mouse X"); axes.Remove("Mouse Y");
            mouseScrollDelta = Vector2.zero;
        }
        internal static void Reset()
        {
            keys.Clear(); lastKeys.Clear(); axes.Clear();
            Array.Clear(buttons, 0, 3); Array.Clear(lastButtons, 0, 3);
            mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero;
        }

        // Unity's key names: "left shift", "up", "a", "1", "escape" ...
        public static KeyCode KeyFromName(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "left cmd": return KeyCode.LeftCommand;
                case "right cmd": return KeyCode.RightCommand;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "tab": return KeyCode.Tab;
                case "return": case "enter": return KeyCode.Return;
                case "backspace": return KeyCode.Backspace;
                case "delete": return KeyCode.Delete;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetMouseButton(int b) { return buttons[b]; }
        public static bool GetMouseButtonDown(int b) { return buttons[b] && !lastButtons[b]; }
        public static bool GetMouseButtonUp(int b) { return !buttons[b] && lastButtons[b]; }
        /// <summary>
        /// Only "Jump" on Space is known in this stub, and every other name gives false, unlike
        /// Unity, which reads the buttons set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) { return name == "Jump" && GetKeyDown(KeyCode.Space); }

        public static float GetAxisRaw(string name)
        {
            if (axes.TryGetValue(name, out float v)) return v;
            if (name == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
            if (name == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
            return 0;
        }
        /// <summary>
        /// Gives the raw value in this stub, unlike Unity, which smooths keyboard axes using the
        /// Input Manager's sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }
    }

    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values.Clear();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int i = line.IndexOf('\t');
                            if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                }
                return values;
            }
        }
        static void Save() { File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value))); }

        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        /// <summary>
        /// This stub writes the file at once on every SetString, DeleteKey and DeleteAll, unlike
        /// Unity, which keeps changes in memory until PlayerPrefs.Save is called or the application
        /// quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { EngineHost.Errors.Add(message?.ToString()); Console.Error.WriteLine("ERROR: " + message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
