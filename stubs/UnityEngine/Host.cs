// Stand-in only: the host's part that the Unity player and a device would play. It starts the game
// at a scene, runs frames of 1/30 s, moves the mouse, delivers clicks and drags through the
// EventSystem, and tells what the screen holds. Not a Unity API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30;

        // Every line the game logged since the last Reset.
        public static readonly List<string> Log = new List<string>();

        public static RuntimePlatform Platform
        {
            get { return Application.platform; }
            set { Application.platform = value; }
        }

        public static SystemLanguage Language
        {
            get { return Application.systemLanguage; }
            set { Application.systemLanguage = value; }
        }

        // Where PlayerPrefs are kept; Reset points it at a new empty folder.
        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; }
        }

        public static void Start(string dataPath, string scenesPath, string firstScene)
        {
            if (PersistentDataPath == "") Reset();
            Application.dataPath = Path.GetFullPath(dataPath);
            SceneManager.scenesPath = Path.GetFullPath(scenesPath);
            SceneManager.LoadScene(firstScene);
            SceneManager.LoadPending();
        }

        // Destroys every object (OnDisable, OnDestroy, as the player does when it stops) and drops every
        // pending call, as a new start of the player.
        public static void Reset()
        {
            Runtime.Clear();
            EventSystem.Clear();
            Physics2D.Clear();
            Resources.Clear();
            SceneManager.active = "";
            SceneManager.pending = null;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.position = Vector3.zero;
            Input.held = Input.wasHeld = Input.nextHeld = false;
            Log.Clear();
            PersistentDataPath = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Every frame lasts exactly 1/30 s, whatever Application.targetFrameRate says, unlike the
        /// Unity player, whose frame time varies.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.wasHeld = Input.held;
            Input.held = Input.nextHeld;
            Runtime.Starts();
            Physics2D.Step();
            Runtime.Updates();
            Runtime.RunCoroutines(false);
            Runtime.RunCoroutines(true);
            Runtime.EndOfFrameDestroys();
            SceneManager.LoadPending();
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Press(Vector2 screenPoint)
        {
            Input.position = screenPoint;
            Input.nextHeld = true;
        }

        public static void Move(Vector2 screenPoint) { Input.position = screenPoint; }

        public static void Release() { Input.nextHeld = false; }

        public static Vector2 ScreenPoint(GameObject go)
        {
            Camera cam = Camera.main;
            Vector3 w = go.transform.position;
            return cam == null ? (Vector2)w : (Vector2)cam.WorldToScreenPoint(w);
        }

        internal static Rect ScreenRect(RectTransform rt)
        {
            Vector3 half = Vector3.Scale(rt.sizeDelta, rt.lossyScale) / 2;
            Camera cam = Camera.main;
            Vector3 a = rt.position - half, b = rt.position + half;
            if (cam != null)
            {
                a = cam.WorldToScreenPoint(a);
                b = cam.WorldToScreenPoint(b);
            }
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }

        static bool Deliver<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
        {
            EventSystem es = EventSystem.current;
            if (es == null || !es.isActiveAndEnabled) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (ExecuteEvents.Execute(t.gameObject, data, f)) return true;
            }
            return false;
        }

        // A pointer click: the press is seen by the scripts' Updates, the click by its handler.
        public static void Click(GameObject go)
        {
            Vector2 at = ScreenPoint(go);
            Press(at);
            Frame();
            Release();
            Deliver(go, new PointerEventData(EventSystem.current) { position = at, pressPosition = at }, ExecuteEvents.pointerClickHandler);
            Frame();
        }

        // Presses go, moves the mouse at most 20 pixels a frame to the target and releases it;
        // a UI object with drag handlers gets the begin, drag and end drag events on the way.
        public static void Drag(GameObject go, Vector2 to)
        {
            Vector2 at = ScreenPoint(go);
            bool ui = go.GetComponents<IDragHandler>().Any();
            PointerEventData data = new PointerEventData(EventSystem.current) { position = at, pressPosition = at };
            Press(at);
            Frame();
            // Begin drag arrives right after the press frame, before any movement. Unity's input
            // module waits until the pointer passes its drag threshold.
            if (ui) Deliver(go, data, ExecuteEvents.beginDragHandler);
            while (Vector2.Distance(at, to) > 0.001f)
            {
                Vector2 step = to - at;
                if (step.magnitude > 20) step = step / step.magnitude * 20;
                at += step;
                Move(at);
                data.delta = step;
                data.position = at;
                if (ui) Deliver(go, data, ExecuteEvents.dragHandler);
                Frame();
            }
            Release();
            if (ui) Deliver(go, data, ExecuteEvents.endDragHandler);
            Frame();
        }

        // An animation event, as the Animator fires it: functionName is called on the object's scripts with the event.
        public static void AnimationEvent(GameObject go, string functionName, string stringParameter = "", int intParameter = 0, float floatParameter = 0)
        {
            go.SendMessage(functionName, new UnityEngine.AnimationEvent { functionName = functionName, stringParameter = stringParameter, intParameter = intParameter, floatParameter = floatParameter });
        }

        // The active objects, indented, with what a person would see of each.
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Runtime.roots.ToList()) Describe(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            if (!go.activeInHierarchy || (go.hideFlags & HideFlags.HideInHierarchy) != 0) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                switch (c)
                {
                    case Text text: sb.Append(" \"").Append(text.text).Append('"').Append(Alpha(text.color)); break;
                    case Image image: if (image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']'); sb.Append(Alpha(image.color)); break;
                    case SpriteRenderer sr: if (sr.sprite != null) sb.Append(" [").Append(sr.sprite.name).Append(']'); sb.Append(Alpha(sr.color)); break;
                    case Toggle toggle: sb.Append(toggle.isOn ? " (on)" : " (off)"); break;
                    case Animator anim: if (anim.state != "") sb.Append(" (").Append(anim.state).Append(')'); break;
                    case RenderTexturePainter painter: sb.Append(Painted(painter.canvasTexture)); break;
                }
            }
            sb.Append('\n');
            foreach (Transform c in t.children.ToList()) Describe(c, depth + 1, sb);
        }

        // The painted pixels of a painter's canvas, counted by colour, most first.
        static string Painted(Texture2D canvas)
        {
            if (canvas == null) return "";
            Dictionary<string, int> counts = new Dictionary<string, int>();
            for (int y = 0; y < canvas.height; y++)
            {
                for (int x = 0; x < canvas.width; x++)
                {
                    Color32 c = canvas.GetPixel(x, y);
                    if (c.a == 0) continue;
                    string hex = "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
                    counts[hex] = counts.TryGetValue(hex, out int n) ? n + 1 : 1;
                }
            }
            if (counts.Count == 0) return "";
            return " (painted " + string.Join(", ", counts.OrderByDescending(p => p.Value).Select(p => p.Value + " px " + p.Key)) + ")";
        }

        static string Alpha(Color c) { return c.a < 0.999f ? " (alpha " + c.a.ToString("0.##") + ")" : ""; }
    }
}
