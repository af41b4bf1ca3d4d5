// The engine's part of the start: the scenes it registers and the player's commands (the input and the view
// that Unity's player window would give), used by the Player program and by the tests alike.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Game
    {
        /// <summary>Registers the two scenes and the "tip" resource, loads SampleScene and runs a frame.</summary>
        public static void Start()
        {
            EngineHost.RegisterScene("SampleScene", MainScene.Build);
            EngineHost.RegisterScene("Challenge", ChallengeScene.Build);
            var tip = Build.UI("tip", null);
            tip.Add<Text>();
            EngineHost.RegisterResource("tip", Build.Asset(tip));
            EngineHost.LoadScene("SampleScene");
            EngineHost.Frame();
        }
    }

    public static class Commands
    {
        /// <summary>An object by path from a root (inactive ones too), else as GameObject.Find finds it.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var root in EngineHost.Roots().Where(r => r.name == parts[0]))
            {
                var t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
                if (t != null) return t.gameObject;
            }
            return GameObject.Find(path);
        }

        /// <summary>The first child named part, or with "name[n]" the n-th child of that name (from 1).</summary>
        static Transform Child(Transform parent, string part)
        {
            int n = 1;
            var match = Regex.Match(part, @"^(.*)\[(\d+)\]$");
            if (match.Success) { part = match.Groups[1].Value; n = int.Parse(match.Groups[2].Value); }
            foreach (Transform child in parent)
                if (child.name == part && --n == 0) return child;
            return null;
        }

        static GameObject Need(string path) => Find(path) ?? throw new ArgumentException("no object " + path);

        public static string Tree(string path = null)
        {
            var text = new StringBuilder();
            if (path == null) foreach (var root in EngineHost.Roots()) Print(root.transform, 0, text);
            else if (Need(path) is GameObject go && go.activeInHierarchy) Print(go.transform, 0, text);
            return text.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder text)
        {
            var go = t.gameObject;
            if (!go.activeSelf) return;
            text.Append(' ', depth * 2).Append(go.name);
            if (go.GetComponent<Text>() is Text label) text.Append(" \"").Append(label.text).Append('"');
            if (go.GetComponent<TextMesh>() is TextMesh mesh) text.Append(" \"").Append(mesh.text).Append('"');
            if (go.GetComponent<InputField>() is InputField field) text.Append(" [").Append(field.text).Append(']');
            if (go.GetComponent<Slider>() is Slider slider)
                text.Append(' ').Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append('/').Append(slider.maxValue.ToString("0.##", CultureInfo.InvariantCulture));
            if (go.GetComponent<Button>() is Button button && !button.interactable) text.Append(" (off)");
            text.Append('\n');
            foreach (Transform child in t) Print(child, depth + 1, text);
        }

        public static string Click(string path)
        {
            var button = Need(path).GetComponent<Button>() ?? throw new ArgumentException(path + " is no button");
            if (!button.gameObject.activeInHierarchy) return path + " is not shown\n";
            if (!button.interactable) return path + " is not interactable\n";
            button.onClick.Invoke();
            EngineHost.Frame();
            return "";
        }

        static void PointAt(GameObject go) => EngineHost.SetPointer(Camera.main.WorldToScreenPoint(go.transform.position));

        public static string Tap(string path)
        {
            var go = Need(path);
            PointAt(go);
            EngineHost.Send(go, "OnMouseDown");
            EngineHost.Send(go, "OnMouseUp");
            EngineHost.Frame();
            return "";
        }

        public static string Drag(string path, string to) => Drag(Need(path), Need(to));

        public static string Drag(GameObject go, GameObject target)
        {
            PointAt(go);
            EngineHost.Send(go, "OnMouseDown");
            PointAt(target);
            EngineHost.Send(go, "OnMouseDrag");
            EngineHost.Send(go, "OnMouseUp");
            EngineHost.Frame();
            return "";
        }

        public static string Key(string key)
        {
            EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
            EngineHost.Frame();
            return "";
        }

        public static string Type(string path, string text)
        {
            (Need(path).GetComponent<InputField>() ?? throw new ArgumentException(path + " is no input field")).text = text;
            return "";
        }

        public static string Wait(float seconds)
        {
            EngineHost.Run(seconds);
            return "";
        }

        public static string Prefs(params string[] keys)
        {
            var text = new StringBuilder();
            foreach (var kv in PlayerPrefs.All.OrderBy(kv => kv.Key, StringComparer.Ordinal))
                if (keys.Length == 0 || keys.Contains(kv.Key))
                    text.Append(kv.Key).Append(" = ").Append(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)).Append('\n');
            return text.ToString();
        }

        public static void Quit() => EngineHost.SendToAll("OnApplicationQuit");

        public static string Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            try
            {
                switch (words[0])
                {
                    case "tree": return Tree(words.Length > 1 ? words[1] : null);
                    case "click": return Click(words[1]);
                    case "tap": return Tap(words[1]);
                    case "drag": return Drag(words[1], words[2]);
                    case "key": return Key(words[1]);
                    case "type": return Type(words[1], string.Join(" ", words.Skip(2)));
                    case "show": Need(words[1]).SetActive(true); return "";
                    case "hide": Need(words[1]).SetActive(false); return "";
                    case "wait": return Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    case "prefs": return Prefs(words.Skip(1).ToArray());
                    case "pause": EngineHost.SendToAll("OnApplicationPause", true); return "";
                    case "resume": EngineHost.SendToAll("OnApplicationPause", false); return "";
                    default: return "commands: tree click tap drag key type show hide wait prefs pause resume quit\n";
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                return e.Message + "\n";
            }
        }
    }
}
