// Stand-in for the rest of the Unity engine API the scripts call: Time, Input, Screen, Camera, PlayerPrefs, Debug,
// Application, Resources, WWW, coroutine yields, and renderers and audio that draw and play nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public enum KeyCode { A = 97, D = 100 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40 }
    public enum RuntimePlatform { LinuxPlayer = 13, IPhonePlayer = 8 }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.clock;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, while Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>An orthographic camera: a fixed number of pixels per unit around the screen's centre.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 9.6f;
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.FindWithTag("MainCamera")) { var c = go.GetComponent<Camera>(); if (c) return c; }
                return null;
            }
        }
        float PixelsPerUnit => Screen.height / (2 * orthographicSize);
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / PixelsPerUnit, c.y + (p.y - Screen.height / 2f) / PixelsPerUnit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live only in memory here until the host calls Save, while Unity keeps them on disk
        /// itself.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) => values.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>The host's file: one "type key value" line a pref.</summary>
        public static void Load(string path)
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[0] == "float" ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : (object)p[2];
            }
        }
        public static void Save(string path)
        {
            var lines = new List<string>();
            foreach (var kv in values)
                lines.Add((kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture));
            File.WriteAllLines(path, lines);
        }
        public static IEnumerable<KeyValuePair<string, object>> All => values;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever machine runs it, while Unity reports the
        /// platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh_CN") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out var o) ? o : null;
    }

    /// <summary>An HTTP GET made at construction; it goes through the standard proxy setting.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        public string text { get; }
        public string error { get; }
        public WWW(string url)
        {
            // Blocks the caller until the reply or the 3 second timeout, while Unity's WWW
            // downloads in the background.
            try { text = client.GetStringAsync(url).GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, since nothing here clears it, while in Unity it turns
        /// false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip is not null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
    }
}
