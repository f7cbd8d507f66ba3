// Stand-in for the Unity engine's platform services: Time, Input (set by the host each frame),
// Screen, Application, PlayerPrefs (kept in a file in persistentDataPath), Debug (to standard
// error), Resources (the files under src/Resources copied beside the build) and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;
        public static float time => (float)timeExact;
        public static float deltaTime { get; internal set; } = EngineRuntime.FrameTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static void Advance(float dt) => timeExact += dt;
        internal static void Reset() { timeExact = 0; deltaTime = EngineRuntime.FrameTime; }
    }

    public enum KeyCode { None, A, S, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        // The host's side: what the player does in the coming frame.
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && !held.Contains(key)) down.Add(key);
            if (isHeld) held.Add(key); else held.Remove(key);
        }
        public static void SetMouse(bool isHeld, Vector3 position)
        {
            if (isHeld && !mouseHeld) mouseDown = true;
            mouseHeld = isHeld;
            mousePosition = position;
        }
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        internal static void EndFrame() { down.Clear(); mouseDown = false; }
        internal static void Clear() { held.Clear(); down.Clear(); axes.Clear(); mouseHeld = mouseDown = false; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only button 0 is tracked in this stub, so any other button reads false; Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        /// <summary>
        /// An axis that was never set gives 0 here, whereas Unity throws for an axis name that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    }

    public struct Resolution { public int width, height; }

    // A change of the mode or the resolution takes effect at the end of the frame, as on a device.
    public static class Screen
    {
        public static int width = 720, height = 1280;
        static bool full = true;
        static (int w, int h, bool full)? pending;
        public static bool fullScreen { get => full; set => pending = (pending?.w ?? width, pending?.h ?? height, value); }
        public static Resolution currentResolution = new Resolution { width = 720, height = 1280 };
        public static void SetResolution(int w, int h, bool fullscreen) => pending = (w, h, fullscreen);
        internal static void EndFrame()
        {
            if (pending is var (w, h, f)) { width = w; height = h; full = f; }
            pending = null;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, WebGLPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor;
        public static readonly List<string> openedUrls = new List<string>();
        /// <summary>
        /// The URL is only recorded in openedUrls in this stub; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => openedUrls.Add(url);
    }

    public static class QualitySettings { public static int vSyncCount; }
    public static class RenderSettings { public static Color fogColor; }

    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
        static string loadedFrom;
        static Dictionary<string, int> cache;
        static Dictionary<string, int> Read()
        {
            if (cache != null && loadedFrom == FilePath) return cache;
            var d = new Dictionary<string, int>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    int tab = line.LastIndexOf('\t');
                    if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) d[line.Substring(0, tab)] = v;
                }
            loadedFrom = FilePath;
            return cache = d;
        }
        static void Write(Dictionary<string, int> d)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, d.Select(p => p.Key + "\t" + p.Value));
        }
        public static void SetInt(string key, int value) { var d = Read(); if (d.TryGetValue(key, out int v) && v == value) return; d[key] = value; Write(d); }
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static void DeleteKey(string key) { var d = Read(); if (d.Remove(key)) Write(d); }
    }

    public static class Debug
    {
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception e) { exceptions.Add(e); Console.Error.WriteLine(e); }
    }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            // Each file gives a new T with only its name set from the file name, and nothing is
            // read from the file, whereas Unity loads the asset's contents.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineRuntime.ActiveSceneName, buildIndex = EngineRuntime.ActiveSceneIndex };
        public static void LoadScene(int sceneBuildIndex) => EngineRuntime.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => EngineRuntime.RequestScene(EngineRuntime.SceneIndex(sceneName));
    }
}
