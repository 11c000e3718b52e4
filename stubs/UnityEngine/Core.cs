// Stand-in for the Unity engine's services (not Unity's code): time, input, prefs, levels, the
// log, the camera, attributes, and plain animator, audio and renderer components that keep what
// they are told so the host can read it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixed;
        internal static float now, realNow, levelStart;
        internal static int frames;
        public static float timeScale = 1;
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds scaled by timeScale here. Unity measures the real
        /// time between frames.
        /// </summary>
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : 0.02f * timeScale; } }
        public static float time { get { return now; } }
        public static float realtimeSinceStartup { get { return realNow; } }
        public static float timeSinceLevelLoad { get { return now - levelStart; } }
        public static int frameCount { get { return frames; } }
    }

    public enum KeyCode { None, B, E, M, Q }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>
        /// An axis that was never set reads 0 in this stub, whereas Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    /// <summary>In memory, and kept in a plain text file (key, kind, value a line) when the host names one.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;
        internal static bool dirty;

        internal static void Load(string path)
        {
            file = path; values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length == 3) values[p[0]] = p[1] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : int.Parse(p[2]);
            }
        }
        public static void Save()
        {
            if (file == null || !dirty) return;
            var lines = new List<string>();
            foreach (var kv in values)
                lines.Add(kv.Key + "\t" + (kv.Value is float ? "f" : "i") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
            dirty = false;
        }
        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float f ? f : 0; }
        public static void SetInt(string key, int value) { values[key] = value; dirty = true; }
        public static void SetFloat(string key, float value) { values[key] = value; dirty = true; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { dirty |= values.Remove(key); }
        public static void DeleteAll() { values.Clear(); dirty = true; }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { Host.RequestLoad(index); }
        public static void LoadLevel(string name) { Host.RequestLoad(Host.SceneIndex(name)); }
        public static int loadedLevel { get { return Host.level; } }
        public static string loadedLevelName { get { return Host.LevelName(Host.level); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Host.errors.Add(message.ToString()); Console.WriteLine("Error: " + message); }
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var g in Host.objects)
                    if (!g.destroyed && !g.prefab && g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
    }

    /// <summary>
    /// These attributes drop their arguments. Unity's keep them in public fields, such as
    /// HeaderAttribute.header.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute
    {
        public string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Keeps its parameters and the last state played, to read back; it animates nothing.</summary>
    public sealed class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] public string lastPlayed;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void Play(string stateName) { lastPlayed = stateName; }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts 0.5 seconds unless length is set, and it can be built by name. Unity's
        /// AudioClip has no public constructor, and its length comes from the audio data.
        /// </summary>
        public float length = 0.5f;
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing: a clip counts as playing for its length after Play.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        [NonSerialized] float endsAt = -1;
        [NonSerialized] public int plays;
        public void Play() { plays++; endsAt = loop ? float.MaxValue : Time.realtimeSinceStartup + (clip != null ? clip.length : 0); }
        public bool isPlaying { get { return Time.realtimeSinceStartup < endsAt; } }
    }

    /// <summary>A blank placeholder for art: it has a name only.</summary>
    public sealed class Sprite : Object { public Sprite(string name) { this.name = name; } }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }
    public sealed class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public sealed class MeshRenderer : Renderer { }
    public sealed class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }
}
