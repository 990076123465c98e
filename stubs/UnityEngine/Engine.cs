// Stand-in for the Unity engine's services: Time, Input, Screen, Application, PlayerPrefs, Debug,
// the orthographic Camera, Physics2D with box colliders, and the attributes the scripts carry.
// The host (Host.cs) sets what a real device would: the mouse, the platform, the language.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        /// <summary>
        /// Returns Time.time in this stub, while Unity reports real time that timeScale and pausing
        /// do not affect.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static Vector3 position;
        internal static bool held;
        internal static bool wasHeld;
        internal static bool nextHeld;

        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Always 0 in this stub; Unity counts the touches on a touch screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        /// <summary>
        /// Only button 0 ever reads as held here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1136;
        public static int height { get; internal set; } = 640;
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static string dataPath { get; internal set; } = "";
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string persistentDataPath { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only logs the URL in this stub; Unity hands it to the browser or the platform's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        internal static void Raise(string message, LogType type)
        {
            // The stack trace is always empty here, where Unity passes the call stack.
            logMessageReceived?.Invoke(message, "", type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogException(Exception exception) { Write(exception, LogType.Exception); }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            // Unity passes the bare message, but this stub puts the type in front of every entry
            // that is not Log. The prefixed text is what the console, Host.Log and
            // logMessageReceived all get.
            if (type != LogType.Log) text = type + ": " + text;
            Console.WriteLine(text);
            Host.Log.Add(text);
            Application.Raise(text, type);
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.txt, one "key<TAB>value" a line (ints as text).
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 2) values[parts[0]] = parts[1];
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every set rewrites the whole file at once. Unity keeps changes in memory until
            // PlayerPrefs.Save or quit, and stores them in a per-platform place.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // A value stored with SetString still reads through GetInt here when it parses as a
            // number, while Unity keeps the types apart and returns the default.
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Transform t in Runtime.HierarchyOrder())
                {
                    Camera c = t.gameObject.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled && t.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

        /// <summary>
        /// Ignores the camera's rotation and its orthographic flag and always maps as an unrotated
        /// orthographic camera; Unity takes both into account.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }

        // Nothing is rendered here: a renderer is not rebuilt.
        public void Render() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Collider types other than BoxCollider2D get an empty rect here, so the queries only find
        /// boxes.
        /// </summary>
        internal virtual Rect WorldRect { get { return new Rect(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// The box stays axis-aligned because the transform's rotation is ignored, while Unity's
        /// box collider turns with its object.
        /// </summary>
        internal override Rect WorldRect
        {
            get
            {
                Vector3 c = transform.TransformPoint(offset);
                Vector3 s = transform.lossyScale;
                float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
                return new Rect(c.x - w / 2, c.y - h / 2, w, h);
            }
        }
    }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Enabled box colliders of active objects, the one drawn last (later in the hierarchy) first.
        static IEnumerable<Collider2D> Colliders(int layerMask, float minDepth, float maxDepth)
        {
            return Enumerable.Reverse(Runtime.HierarchyOrder())
                .SelectMany(t => t.gameObject.GetComponents<Collider2D>())
                .Where(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0
                    && c.transform.position.z >= minDepth && c.transform.position.z <= maxDepth);
        }

        // Every caller casts with a zero direction, so the ray is the query of its origin point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return OverlapPointAll(origin, layerMask).Select(c => new RaycastHit2D { collider = c }).ToArray();
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Colliders(layerMask, minDepth, maxDepth).Where(c => c.WorldRect.Contains(point)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Colliders(layerMask, minDepth, maxDepth).Where(c =>
            {
                Rect r = c.WorldRect;
                Vector2 near = new Vector2(Mathf.Clamp(point.x, r.x, r.x + r.width), Mathf.Clamp(point.y, r.y, r.y + r.height));
                return Vector2.Distance(near, point) <= radius;
            }).ToArray();
        }

        /// <summary>
        /// The angle is ignored here; Unity rotates the box by it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            Rect box = new Rect(point.x - size.x / 2, point.y - size.y / 2, size.x, size.y);
            return Colliders(layerMask, minDepth, maxDepth).Where(c => Overlap(c.WorldRect, box)).ToArray();
        }

        static bool Overlap(Rect a, Rect b)
        {
            return a.x <= b.x + b.width && b.x <= a.x + a.width && a.y <= b.y + b.height && b.y <= a.y + a.height;
        }

        // Sends OnTriggerEnter2D/Stay2D/Exit2D where a trigger starts, keeps or stops touching another collider.
        internal static void Step()
        {
            List<Collider2D> all = Colliders(AllLayers, float.NegativeInfinity, float.PositiveInfinity).ToList();
            if (touching.Count == 0 && !all.Any(c => c.isTrigger)) return;
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Overlap(all[i].WorldRect, all[j].WorldRect))
                    {
                        now.Add(Key(all[i], all[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Runtime.SendMessage(a.gameObject, message, b);
                Runtime.SendMessage(b.gameObject, message, a);
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)))
            {
                if (a != null && b != null)
                {
                    Runtime.SendMessage(a.gameObject, "OnTriggerExit2D", b);
                    Runtime.SendMessage(b.gameObject, "OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        internal static void Clear() { touching.Clear(); }
    }
}
