// Stand-in for Unity's serialized prefabs and scenes: builds objects from the layout text that
// README.md describes ("The layout text"). One object a line: `path Component… name=value…`, `#` comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Layout
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Line
        {
            public string path;
            public List<string> components = new List<string>();
            public List<KeyValuePair<string, string>> settings = new List<KeyValuePair<string, string>>();
        }

        internal static GameObject Prefab(string text, string name)
        {
            List<Line> lines = Parse(text);
            GameObject root = new GameObject(name, lines.Any(l => l.path == "." && l.components.Contains("RectTransform")), false);
            Build(lines, null, root);
            return root;
        }

        internal static void Scene(string text)
        {
            List<GameObject> roots = new List<GameObject>();
            Build(Parse(text), roots, null);
            foreach (GameObject root in roots) Runtime.Refresh(root);
        }

        static List<Line> Parse(string text)
        {
            List<Line> lines = new List<Line>();
            foreach (string raw in text.Split('\n'))
            {
                List<string> tokens = Tokens(raw);
                if (tokens.Count == 0) continue;
                string path = Unquote(tokens[0]);
                Line line = new Line { path = path.StartsWith("./") ? path.Substring(2) : path };
                foreach (string t in tokens.Skip(1))
                {
                    int eq = t.IndexOf('=');
                    if (eq < 0) line.components.Add(t);
                    else line.settings.Add(new KeyValuePair<string, string>(t.Substring(0, eq), Unquote(t.Substring(eq + 1))));
                }
                lines.Add(line);
            }
            return lines;
        }

        static List<string> Tokens(string line)
        {
            List<string> tokens = new List<string>();
            StringBuilder current = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line.TrimEnd('\r'))
            {
                if (ch == '"') quoted = !quoted;
                if (!quoted && char.IsWhiteSpace(ch))
                {
                    if (current.Length > 0) tokens.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                if (!quoted && ch == '#' && current.Length == 0) break;
                current.Append(ch);
            }
            if (current.Length > 0) tokens.Add(current.ToString());
            return tokens;
        }

        static string Unquote(string v) { return v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v; }

        // roots != null: a scene, whose first path segments are root objects; else a prefab under prefabRoot.
        static void Build(List<Line> lines, List<GameObject> roots, GameObject prefabRoot)
        {
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            if (prefabRoot != null) made["."] = prefabRoot;

            GameObject Resolve(string path)
            {
                if (path.StartsWith("./")) path = path.Substring(2);
                if (made.TryGetValue(path, out GameObject known)) return known;
                int slash = path.LastIndexOf('/');
                if (slash < 0) return prefabRoot == null ? null : prefabRoot.transform.Find(path)?.gameObject;
                GameObject parent = Resolve(path.Substring(0, slash));
                return parent == null ? null : parent.transform.Find(path.Substring(slash + 1))?.gameObject;
            }

            GameObject GetOrCreate(string path, bool rect, string prefab)
            {
                GameObject found = Resolve(path);
                if (found != null) return found;
                int slash = path.LastIndexOf('/');
                string name = path.Substring(slash + 1);
                GameObject parent = slash < 0 ? prefabRoot : GetOrCreate(path.Substring(0, slash), false, null);
                GameObject go;
                if (prefab != null)
                {
                    GameObject template = Resources.Load<GameObject>(prefab);
                    if (template == null) throw new ArgumentException("No prefab Resources/" + prefab + " for " + path);
                    go = Runtime.GameObjectOf(Runtime.Instantiate(template, parent == null ? null : parent.transform, false));
                    go.name = name;
                }
                else
                {
                    bool ui = rect || (parent != null && parent.transform is RectTransform);
                    go = new GameObject(name, ui, parent == null);
                    if (parent != null)
                    {
                        go.transform.parentValue = parent.transform;
                        parent.transform.children.Add(go.transform);
                    }
                }
                if (parent == null) roots.Add(go);
                made[path] = go;
                return go;
            }

            List<(Line, GameObject)> built = new List<(Line, GameObject)>();
            foreach (Line line in lines)
            {
                string prefab = line.settings.Where(s => s.Key == "prefab").Select(s => s.Value).FirstOrDefault();
                GameObject go = GetOrCreate(line.path, line.components.Contains("RectTransform"), prefab);
                foreach (string c in line.components.Where(c => c != "RectTransform"))
                {
                    Runtime.AddComponent(go, FindType(c), false);
                }
                built.Add((line, go));
            }
            foreach ((Line line, GameObject go) in built)
            {
                foreach (KeyValuePair<string, string> s in line.settings) Apply(go, s.Key, s.Value, Resolve);
            }
            Runtime.Changed();
        }

        static void Apply(GameObject go, string key, string value, Func<string, GameObject> resolve)
        {
            switch (key)
            {
                case "prefab": return;
                case "active": go.activeSelfValue = bool.Parse(value); return;
                case "tag": go.tag = value; return;
                case "layer": go.layer = int.TryParse(value, out int l) ? l : LayerMask.NameToLayer(value); return;
                case "pos": go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), resolve); return;
                case "scale":
                    go.transform.localScale = value.Contains(',') ? (Vector3)Convert(value, typeof(Vector3), resolve) : Vector3.one * Number(value);
                    return;
                case "size": ((RectTransform)go.transform).sizeDelta = (Vector2)Convert(value, typeof(Vector2), resolve); return;
            }
            int dot = key.IndexOf('.');
            if (dot < 0) throw new ArgumentException("Unknown setting " + key + " on " + go.name);
            string typeName = key.Substring(0, dot), member = key.Substring(dot + 1);
            Component comp = go.components.FirstOrDefault(c => Names(c.GetType()).Contains(typeName));
            if (comp == null) throw new ArgumentException("No " + typeName + " on " + go.name);
            if (member == "enabled" && comp is Behaviour b)
            {
                b.enabledValue = bool.Parse(value);
                return;
            }
            // Unity serializes only public fields or fields marked SerializeField. Here any
            // instance field, public or private, can be set, found by the member's name or with an
            // m_ prefix, with a property as the last resort.
            FieldInfo f = Field(comp.GetType(), member) ?? Field(comp.GetType(), "m_" + member);
            if (f != null)
            {
                if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) ((UnityEventBase)f.GetValue(comp)).AddPersistentListener(value);
                else f.SetValue(comp, Convert(value, f.FieldType, resolve));
                return;
            }
            PropertyInfo p = comp.GetType().GetProperty(member, Any);
            if (p == null) throw new ArgumentException("No " + key + " on " + go.name);
            p.SetValue(comp, Convert(value, p.PropertyType, resolve));
        }

        static IEnumerable<string> Names(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                yield return t.Name;
                yield return t.FullName;
            }
        }

        static FieldInfo Field(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static float Number(string v) { return float.Parse(v, CultureInfo.InvariantCulture); }

        static object Convert(string value, Type type, Func<string, GameObject> resolve)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = value.Length == 0 ? new object[0] : value.Split('|').Select(v => Convert(v, element, resolve)).ToArray();
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(element, items.Length);
                    for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (value.StartsWith("@"))
            {
                GameObject target = resolve(value.Substring(1));
                if (target == null) throw new ArgumentException("No object at " + value);
                if (type == typeof(GameObject)) return target;
                if (type == typeof(Transform) || type == typeof(RectTransform)) return target.transform;
                return target.GetComponent(type);
            }
            if (value.StartsWith("res:")) return Resources.Load(value.Substring(4), type);
            if (type == typeof(string)) return value;
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return Number(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(LayerMask)) return (LayerMask)int.Parse(value, CultureInfo.InvariantCulture);
            float[] n = value.Split(',').Select(Number).ToArray();
            float At(int i) { return i < n.Length ? n[i] : 0; }
            if (type == typeof(Vector2)) return new Vector2(At(0), At(1));
            if (type == typeof(Vector3)) return new Vector3(At(0), At(1), At(2));
            if (type == typeof(Color)) return new Color(At(0), At(1), At(2), n.Length > 3 ? n[3] : 1);
            if (type == typeof(Color32)) return new Color32((byte)At(0), (byte)At(1), (byte)At(2), (byte)(n.Length > 3 ? n[3] : 255));
            if (type == typeof(Rect)) return new Rect(At(0), At(1), At(2), At(3));
            throw new ArgumentException("Cannot read " + value + " as " + type.Name);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        // A component type by name, from the engine, the plug-ins and the game's own assemblies.
        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type known)) return known;
            Assembly engine = typeof(Component).Assembly;
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try { queue.Enqueue(Assembly.Load(AssemblyName.GetAssemblyName(file))); } catch (Exception) { }
            }
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                string an = a.GetName().Name;
                if (!seen.Add(an) || an.StartsWith("System") || an.StartsWith("Microsoft") || an == "netstandard" || an == "mscorlib") continue;
                if (a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name))
                {
                    Type t = a.GetTypes().FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                    if (t != null) return types[name] = t;
                }
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    try { queue.Enqueue(Assembly.Load(r)); } catch (Exception) { }
                }
            }
            throw new ArgumentException("No component type " + name);
        }
    }
}
