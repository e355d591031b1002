// Stand-in for the engine's value types and static services (maths, time, input, prefs, scenes,
// analytics, events): only the members the game's scripts call. What it prints goes to stdout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        /// <summary>
        /// Prints up to two decimals with trailing zeros dropped, for example (245, -71.5, 4.3),
        /// whereas Unity prints a fixed number of decimals.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color from, Color to, float t) {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time {
        /// <summary>
        /// Time is the frame count times 1/60 s, so it moves only when Host runs frames, and
        /// deltaTime never varies, unlike Unity's measured frame time.
        /// </summary>
        public static float time => Host.frame * Host.FrameTime;
        public static float deltaTime => Host.FrameTime;
        public static float timeSinceLevelLoad => time - Host.levelLoadTime;
    }

    public enum KeyCode { Space, Escape }

    /// <summary>What the host pressed, true for the one frame it was pressed in.</summary>
    public static class Input {
        internal static bool mouseDown;
        internal static KeyCode? key;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit() {
            Console.WriteLine("quit");
            PlayerPrefs.Save();
            Host.quit = true;
        }
    }

    /// <summary>Saved values, kept in PlayerPrefs.txt in the working folder by Save.</summary>
    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        /// <summary>
        /// Unity keeps prefs in the platform's own store. Here they live in a text file of
        /// key=value lines, read once on first use.
        /// </summary>
        static Dictionary<string, string> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll() {
            values = new Dictionary<string, string>();
            File.Delete(FileName);
        }

        /// <summary>Drops what was not saved: the next read loads the file again.</summary>
        internal static void Reload() => values = null;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    public static class SceneManager {
        /// <summary>Switches scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}

namespace UnityEngine.Analytics {
    public static class AnalyticsEvent {
        public static void LevelStart(string levelName, IDictionary<string, object> eventData) => Send("LevelStart", levelName, eventData);
        public static void LevelComplete(string levelName, IDictionary<string, object> eventData) => Send("LevelComplete", levelName, eventData);

        static void Send(string eventName, string levelName, IDictionary<string, object> eventData) {
            IEnumerable<string> fields = (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
            Console.WriteLine(string.Join(" ", new[] { "analytics", eventName, "level_name=" + levelName }.Concat(fields)));
        }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems {
    public class EventSystem {
        public static EventSystem current { get; } = new EventSystem();
        /// <summary>
        /// Only a Host.Click press sets this, so IsPointerOverGameObject stays false for taps;
        /// Unity's reports whether the pointer is over any UI object.
        /// </summary>
        internal bool overUI;

        /// <summary>True in a frame whose press went to a UI button.</summary>
        public bool IsPointerOverGameObject() => overUI;
    }
}
