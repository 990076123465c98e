// Stand-in for the Unity engine's player loop: it keeps the scene's objects, sends the lifecycle
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) found by reflection as Unity does,
// runs coroutines, copies objects for Instantiate and destroys them at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal int frame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    internal static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> everything = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Register(GameObject go)
        {
            everything.Add(go);
            if (go.inScene) roots.Add(go);
            Changed();
        }

        internal static void Clear()
        {
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            foreach (GameObject go in everything)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            everything.Clear();
            roots.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            Changed();
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? (o as Component)?.gameObject;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(Component c, string method, params object[] args)
        {
            if (!messages.TryGetValue((c.GetType(), method), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(method, Any | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                }
                messages[(c.GetType(), method)] = m;
            }
            if (m != null) Invoke(m, c, args);
        }

        internal static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Runs a listener; an exception is logged, as Unity does, and the game goes on.
        internal static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool SendMessage(GameObject go, string method, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && Accepts(x, value));
                    if (m == null) continue;
                    Invoke(m, mb, m.GetParameters().Length == 0 ? new object[0] : new[] { value });
                    received = true;
                    break;
                }
            }
            return received;
        }

        static bool Accepts(MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return true;
            return ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
        }

        // ---- activation ----

        // Sends Awake, OnEnable and OnDisable to the behaviours under root whose state changed.
        internal static void Refresh(GameObject root)
        {
            foreach (Transform t in root.transform.SelfAndDescendants().ToList())
            {
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList()) Refresh(b);
            }
        }

        internal static void Refresh(Behaviour b)
        {
            if (b.destroyed) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
            }
            bool shouldBeEnabled = active && b.enabledValue;
            if (shouldBeEnabled && !b.enabledCalled)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
            else if (!shouldBeEnabled && b.enabledCalled)
            {
                b.enabledCalled = false;
                Call(b, "OnDisable");
            }
            if (!active) StopCoroutines(b);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            go.activeSelfValue = value;
            Refresh(go);
        }

        internal static void SetParent(Transform t, Transform parent)
        {
            if (t.parentValue != null) t.parentValue.children.Remove(t);
            else roots.Remove(t.gameObject);
            t.parentValue = parent;
            Changed();
            if (parent != null)
            {
                parent.children.Add(t);
            }
            else
            {
                t.gameObject.inScene = true;
                roots.Add(t.gameObject);
            }
            Refresh(t.gameObject);
        }

        internal static Component AddComponent(GameObject go, Type type, bool wake)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            Changed();
            if (wake && c is Behaviour b) Refresh(b);
            return c;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObjectOf(target);
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keepOnLoad = true;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            Changed();
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                // Destroying a Transform is ignored here without a word, whereas Unity refuses it
                // and logs an error.
                if (c is Transform) return;
                if (c is Behaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                if (c is Behaviour b2 && b2.awoken) Call(b2, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                StopCoroutines(c);
                return;
            }
            List<Transform> all = go.transform.SelfAndDescendants().ToList();
            foreach (Transform t in all)
            {
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                }
            }
            foreach (Transform t in all)
            {
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (b.awoken) Call(b, "OnDestroy");
                }
            }
            if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
            roots.Remove(go);
            foreach (Transform t in all)
            {
                t.gameObject.destroyed = true;
                everything.Remove(t.gameObject);
                foreach (Component c in t.gameObject.components)
                {
                    c.destroyed = true;
                    StopCoroutines(c);
                }
            }
        }

        internal static void EndOfFrameDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // ---- find ----

        static int version;
        static int orderVersion = -1;
        static List<Transform> order;

        // Called on every change of the hierarchy or of an object's components.
        internal static void Changed() { version++; }

        internal static List<Transform> HierarchyOrder()
        {
            if (orderVersion != version)
            {
                order = roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).ToList();
                orderVersion = version;
            }
            return order;
        }

        // As Unity: a name finds any active object of that name; "A/B" an active B whose parent is A,
        // at any depth; a leading '/' asks for a root.
        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (Transform t in HierarchyOrder())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Transform p = t;
                int i = parts.Length - 1;
                while (i > 0 && p != null && p.name == parts[i]) { p = p.parent; i--; }
                if (i == 0 && p != null && p.name == parts[0] && (!path.StartsWith("/") || p.parent == null)) return t.gameObject;
            }
            return null;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool wake = true)
        {
            GameObject source = GameObjectOf(original);
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) SetParentQuietly(copy.transform, parent);
            else { copy.inScene = true; roots.Add(copy); Changed(); }
            foreach (Transform t in source.transform.SelfAndDescendants())
            {
                for (int i = 0; i < t.gameObject.components.Count; i++)
                {
                    CopyFields(t.gameObject.components[i], (Component)map[t.gameObject.components[i]], map);
                }
            }
            if (wake) Refresh(copy);
            return map[original];
        }

        static void SetParentQuietly(Transform t, Transform parent)
        {
            Changed();
            t.parentValue = parent;
            parent.children.Add(t);
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = AddComponent(copy, c.GetType(), false);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                SetParentQuietly(childCopy.transform, copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            Transform st = source as Transform;
            if (st != null)
            {
                Transform tt = (Transform)target;
                tt.localPosition = st.localPosition;
                tt.localRotation = st.localRotation;
                tt.localScale = st.localScale;
                if (st is RectTransform sr)
                {
                    RectTransform tr = (RectTransform)tt;
                    tr.sizeDelta = sr.sizeDelta;
                    tr.offsetMin = sr.offsetMin;
                    tr.offsetMax = sr.offsetMax;
                }
                return;
            }
            if (source is Behaviour sb) ((Behaviour)target).enabledValue = sb.enabledValue;
            bool engine = source.GetType().Assembly == typeof(Runtime).Assembly;
            for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(source);
                    if (value is Events.UnityEventBase ev)
                    {
                        ((Events.UnityEventBase)f.GetValue(target)).CopyPersistent(ev);
                        continue;
                    }
                    f.SetValue(target, CopyValue(value, map));
                }
            }
            target.CopyState(source);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other reference value, such as an instance of a serializable class, is shared by
            // the original and the copy here. Unity's Instantiate gives the copy its own instance.
            return value;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            co.waiting = null;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waiting = y ?? new object();
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                object w = co.waiting;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt - 1e-4f;
                else if (w is Coroutine other) ready = other.done;
                else ready = Time.frameCount > co.frame;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----

        internal static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (Transform t in HierarchyOrder())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components)
                {
                    if (c is MonoBehaviour mb && mb.enabledValue) live.Add(mb);
                }
            }
            return live;
        }

        internal static void Starts()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Call(mb, "Start");
            }
        }

        internal static void Updates()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            }
        }

        internal static void DropSceneObjects()
        {
            foreach (GameObject root in roots.ToList())
            {
                if (!root.keepOnLoad) DestroyNow(root);
            }
        }
    }
}
