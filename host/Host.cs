// The start: does the engine player's part. It registers the two scenes, plays scene 0 at 60
// frames a second of game time, turns the player's commands into input and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// Stands in for the engine player. It restarts the program state, turns text commands into
    /// input over whole frames, and returns the screen as text after each command.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// The static field values of the game assembly as first seen. They are recorded by the
        /// first RestoreStatics call and copied back on each later one.
        /// </summary>
        static Dictionary<FieldInfo, object> firstStatics;

        // A fresh start of the program: the game's static fields as at launch, the save in dataDir.
        public static void Start(string dataDir, int? seed = null)
        {
            // Statics are put back before the engine resets, and the ad and sound logs are cleared
            // with their print counters. Without a seed, Random keeps its current state.
            RestoreStatics();
            EngineRuntime.Reset();
            Application.persistentDataPath = dataDir;
            AudioSource.played.Clear();
            AdsRecord.Shown.Clear();
            adsSeen = soundsSeen = 0;
            if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
            // Both scenes are registered, then scene 0 loads and one frame runs so its scripts can
            // start.
            EngineRuntime.RegisterScene(0, "Game", GameScene.Build);
            EngineRuntime.RegisterScene(1, "Map", MapScene.Build);
            EngineRuntime.LoadScene(0);
            EngineRuntime.Frame();
        }

        static void RestoreStatics()
        {
            // Covers every static field that is not const, not readonly and not a delegate, in
            // each type of scr_Game's assembly except open generics.
            var fields = typeof(scr_Game).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)).ToList();
            // The first call only takes the snapshot and restores nothing.
            if (firstStatics == null) { firstStatics = fields.ToDictionary(f => f, f => Copy(f.GetValue(null))); return; }
            foreach (var f in fields) f.SetValue(null, Copy(firstStatics[f]));
        }
        /// <summary>
        /// List&lt;int&gt;, List&lt;string&gt; and arrays are copied, so the game's changes never
        /// reach the snapshot; arrays are copied only shallowly. Every other value is stored and
        /// restored as the same reference.
        /// </summary>
        static object Copy(object v) => v is List<int> l ? new List<int>(l) : v is List<string> s ? new List<string>(s) : v is Array a ? a.Clone() : v;

        public static void Wait(float seconds) => EngineRuntime.Run(seconds);

        /// <summary>
        /// Runs one command and returns the screen. A blank line prints the screen without running
        /// a frame, and an unknown command returns the command list without running a frame.
        /// </summary>
        public static string Do(string line)
        {
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return Screen();
            // Numbers are parsed with the invariant culture, so "0.5" reads the same on any system
            // locale.
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            // The scene load count is recorded before the command so a scene change can be seen
            // afterwards.
            int loads = EngineRuntime.ScenesLoaded;
            switch (w[0])
            {
                case "tap":
                    EventSystem.current.SetSelectedGameObject(null);
                    // A tap is one frame with the finger down at X, then one frame with it lifted.
                    Finger(F(1), true); EngineRuntime.Frame();
                    Finger(F(1), false); EngineRuntime.Frame();
                    break;
                case "drag":
                    EventSystem.current.SetSelectedGameObject(null);
                    // At 60 frames a second, S = 0.5 gives n = 30. The finger then moves over 31
                    // down frames from X1 to X2, followed by one release frame at X2.
                    int n = Math.Max(1, (int)Math.Round(F(3) / EngineRuntime.FrameTime));
                    for (int i = 0; i <= n; i++) { Finger(F(1) + (F(2) - F(1)) * i / n, true); EngineRuntime.Frame(); }
                    Finger(F(2), false); EngineRuntime.Frame();
                    break;
                case "press":
                    // The rest of the line is joined back together, so button names with spaces
                    // work.
                    string name = string.Join(" ", w.Skip(1));
                    if (!Press(name)) return "no such button: " + name + "\n";
                    EngineRuntime.Frame();
                    break;
                case "swipe":
                    var scroll = Find(w[1])?.GetComponent<ScrollRect>();
                    if (scroll == null) return "no such scroll view: " + w[1] + "\n";
                    float dx = F(2);
                    // The swipe drags the scroll view from (360, 640) to 360 + DX in a single
                    // step, then runs one frame.
                    scroll.OnBeginDrag(new PointerEventData { position = new Vector2(360, 640) });
                    scroll.OnDrag(new PointerEventData { position = new Vector2(360 + dx, 640), delta = new Vector2(dx, 0) });
                    scroll.OnEndDrag(new PointerEventData { position = new Vector2(360 + dx, 640) });
                    EngineRuntime.Frame();
                    break;
                case "key":
                    if (!Enum.TryParse(w[1], true, out KeyCode key)) return "no such key: " + w[1] + "\n";
                    // Without S the key is held for one frame. With S it is held for round(S /
                    // frame time) frames, at least 1, and then released in one more frame.
                    int frames = w.Length > 2 ? Math.Max(1, (int)Math.Round(F(2) / EngineRuntime.FrameTime)) : 1;
                    for (int i = 0; i < frames; i++) { Input.SetKey(key, true); EngineRuntime.Frame(); }
                    Input.SetKey(key, false); EngineRuntime.Frame();
                    break;
                case "wait":
                    Wait(F(1));
                    break;
                default:
                    return "commands: tap X | drag X1 X2 S | press NAME | swipe NAME DX | key K [S] | wait S\n";
            }
            // A new scene starts its scripts in its first frame.
            if (EngineRuntime.ScenesLoaded != loads) EngineRuntime.Frame();
            return Screen();
        }

        /// <summary>
        /// The finger is placed at X and half the screen height.
        /// </summary>
        static void Finger(float x, bool down) => Input.SetMouse(down, new Vector3(x, UnityEngine.Screen.height / 2f, 0));

        /// <summary>
        /// An object counts as visible when it is active in the hierarchy and neither it nor any
        /// ancestor has a disabled Canvas.
        /// </summary>
        static bool Visible(GameObject g)
        {
            if (!g.activeInHierarchy) return false;
            for (var t = g.transform; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
            return true;
        }

        /// <summary>
        /// Hidden objects are skipped, so the first visible object with that name is returned.
        /// </summary>
        static GameObject Find(string name) => EngineRuntime.AllObjects().FirstOrDefault(g => g.name == name && Visible(g));

        static bool Pressable(GameObject g) =>
            g.GetComponent<Button>() is Button b && b.enabled || g.GetComponents<IPointerUpHandler>().Any() || g.GetComponents<IPointerDownHandler>().Any();

        // Buttons that share a name are told apart as NAME#2, NAME#3 and so on.
        static List<(string label, GameObject g)> Buttons()
        {
            var list = new List<(string, GameObject)>();
            var seen = new Dictionary<string, int>();
            foreach (var g in EngineRuntime.AllObjects().Where(g => Visible(g) && Pressable(g)))
            {
                // Numbering follows the order of AllObjects. The first visible pressable object
                // keeps the plain name; the next ones get #2, #3 and so on.
                seen[g.name] = seen.TryGetValue(g.name, out int k) ? k + 1 : 1;
                list.Add((seen[g.name] == 1 ? g.name : g.name + "#" + seen[g.name], g));
            }
            return list;
        }

        /// <summary>
        /// Selects the object, sends pointer down and then up to all its handlers, and invokes
        /// onClick only on an interactable Button. It returns true whenever the label is found,
        /// even for a button marked (off).
        /// </summary>
        public static bool Press(string name)
        {
            var g = Buttons().FirstOrDefault(b => b.label == name).g;
            if (g == null) return false;
            EventSystem.current.SetSelectedGameObject(g);
            var data = new PointerEventData { position = new Vector2(360, 640) };
            foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            if (g.GetComponent<Button>() is Button b && b.interactable) b.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// The counts of ads and sounds already printed. Each Screen call prints only the entries
        /// added since the previous one.
        /// </summary>
        static int adsSeen, soundsSeen;
        public static string Screen()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== scene " + EngineRuntime.ActiveSceneIndex + " \"" + EngineRuntime.ActiveSceneName + "\"");
            foreach (var g in EngineRuntime.AllObjects().Where(Visible))
                foreach (var t in g.GetComponents<Text>())
                    if (t.enabled && t.text != "") sb.AppendLine(g.name + ": " + t.text);
            sb.AppendLine("buttons: " + string.Join(", ", Buttons().Select(b =>
                b.label + (b.g.GetComponent<Button>() is Button x && !x.interactable ? " (off)" : ""))));
            sb.AppendLine("ads: " + string.Join(", ", AdsRecord.Shown.Skip(adsSeen)));
            sb.AppendLine("sounds: " + string.Join(", ", AudioSource.played.Skip(soundsSeen)));
            adsSeen = AdsRecord.Shown.Count;
            soundsSeen = AudioSource.played.Count;
            return sb.ToString();
        }
    }
}
