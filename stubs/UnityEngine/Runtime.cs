// Stand-in for the Unity engine: time, input, camera, physics, saved prefs, resources, audio
// state and logging. No device is driven; each keeps what the scripts set for them to read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        internal static double timeAsDouble { get { return now; } }

        /// <summary>
        /// Time moves only when the host calls this with a frame length, not with the real clock as
        /// in Unity; deltaTime is that length times timeScale.
        /// </summary>
        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            now += deltaTime;
        }

        internal static void Reset() { now = 0; deltaTime = 0; timeScale = 1; }
    }

    public static class Input
    {
        static bool pendingDown, pendingUp, down, up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 ever reports here; Unity also reports the right and middle buttons as 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        /// <summary>The host presses the mouse at a screen point; the next frame sees it.</summary>
        public static void SimulatePress(Vector3 screenPoint) { mousePosition = screenPoint; pendingDown = true; }
        public static void SimulateRelease() { pendingUp = true; }

        internal static void BeginFrame()
        {
            down = pendingDown; up = pendingUp && !pendingDown;
            pendingDown = false;
            if (up) pendingUp = false;
        }

        internal static void Reset() { pendingDown = pendingUp = down = up = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size; Unity's Screen.width and height report the real display.
        /// </summary>
        public const int width = 720, height = 1280;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 6.4f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (!go.destroyed && go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }

        float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

        /// <summary>
        /// Treats the camera as orthographic, unrotated and looking along +z; Unity's conversion
        /// uses the camera's own projection and rotation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / pixelsPerUnit, c.y + (p.y - Screen.height / 2f) / pixelsPerUnit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// An axis-aligned box from position and lossyScale only: rotation is ignored, whereas
        /// Unity's box turns with its transform.
        /// </summary>
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            var c = transform.TransformPoint(center);
            var s = transform.lossyScale;
            var h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            min = c - h; max = c + h;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (var c in Engine.components)
                if (c is Collider col && col.enabled && !col.destroyed && col.gameObject.activeInHierarchy) list.Add(col);
            return list;
        }

        /// <summary>The nearest box that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            float best = float.MaxValue;
            foreach (var col in Live())
            {
                if (!col.Bounds(out var min, out var max)) continue;
                // t0 starts at 0, so a box that holds the ray's origin is hit at distance 0;
                // Unity's Raycast does not report colliders the ray starts inside.
                double t0 = 0, t1 = maxDistance;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                    float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9) { miss = o < lo || o > hi; continue; }
                    double a = (lo - o) / d, b = (hi - o) / d;
                    if (a > b) (a, b) = (b, a);
                    t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                    miss = t0 > t1;
                }
                if (miss || t0 >= best) continue;
                best = (float)t0;
                hit = new RaycastHit { collider = col };
            }
            return hit.collider != null;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (!a.Bounds(out var amin, out var amax) || !b.Bounds(out var bmin, out var bmax)) return false;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static void Send(Collider to, Collider other, string message)
        {
            // Disabled scripts get no message here, while Unity also sends trigger messages to
            // disabled MonoBehaviours.
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Engine.Call(mb, message, other);
        }

        /// <summary>OnTriggerEnter/Exit on both sides once per start and end of an overlap.</summary>
        internal static void UpdateTriggers()
        {
            // No Rigidbody is needed for these messages, unlike Unity, where one of the two
            // colliders must have one.
            var live = Live();
            overlaps.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2));
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i]; var b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    bool now = Overlap(a, b), was = overlaps.Contains((a, b));
                    if (now == was) continue;
                    if (now) overlaps.Add((a, b)); else overlaps.Remove((a, b));
                    Send(a, b, now ? "OnTriggerEnter" : "OnTriggerExit");
                    Send(b, a, now ? "OnTriggerEnter" : "OnTriggerExit");
                }
        }
    }

    /// <summary>Kept in a plain text file when the host names one (key, type and value a line), else in memory.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        /// <summary>Reads the prefs file (if there) and keeps its path for Save.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else values[parts[0]] = parts[2];
            }
        }

        public static void Save()
        {
            if (file == null) return;
            var lines = new List<string>();
            foreach (var kv in values)
                lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; }
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The host registers the prefabs that a scene's Resources folder would hold.</summary>
        public static void Register(string path, Object obj) { registered[path] = obj; }

        public static Object Load(string path) { return Load(path, null); }

        /// <summary>
        /// Registered objects first, then text files under Resources/ beside the program; sprite and
        /// audio art is missing here and loads as a blank placeholder named after its path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out var obj) && (obj) && (systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(obj))) return obj;
            if (systemTypeInstance == typeof(Sprite)) return new Sprite { name = path };
            if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path };
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (Directory.Exists(dir))
                foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                    return new TextAsset { name = path, text = File.ReadAllText(f) };
            return null;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>Names of the clips played since the host last read them (no sound is made).</summary>
        public static readonly List<string> Played = new List<string>();

        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, since no clip ever ends; in Unity it turns false when
        /// playback finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) Played.Add(clip.name); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Numbered 0 to 4 here, not as in Unity's much longer enum, so casting a value to int gives
    /// other numbers.
    /// </summary>
    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture.Name;
                if (c.StartsWith("zh")) return c.Contains("Hant") || c.EndsWith("TW") || c.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return c.StartsWith("en") ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    /// <summary>There is no Java VM here: it records nothing and calls nothing back.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by a script's using directive only; no scenes are loaded here.</summary>
    public static class SceneManager { }
}
