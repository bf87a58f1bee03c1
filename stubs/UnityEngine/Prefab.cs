// Stand-in for Unity's prefab assets (engine not available here): builds a placeholder prefab from Resources/<path>.prefab.json, else from the script named like it, and fills placeholder scripts' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    internal class Prefab
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

        readonly GameObject root;
        readonly string file;
        readonly List<(object, JsonElement)> values = new List<(object, JsonElement)>();
        readonly List<(GameObject, JsonElement)> clicks = new List<(GameObject, JsonElement)>();
        readonly List<Component> scriptsMade = new List<Component>();

        Prefab(GameObject root, string file)
        {
            this.root = root;
            this.file = file;
        }

        // root is the prefab's placeholder object, named after the path's last part.
        internal static void Build(GameObject root, string path)
        {
            // Unity builds prefabs from its own serialized assets, but this stub reads a JSON file
            // under Resources beside the program; without that file the root gets only the game
            // script named like it (exact name first, else ignoring case), and no fields are set.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab.json");
            if (!File.Exists(file))
            {
                Type t = Script(root.name, true);
                if (t != null) root.AddComponent(t);
                return;
            }
            Prefab p = new Prefab(root, file);
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                p.Node(doc.RootElement, root);
                foreach ((object target, JsonElement v) in p.values) p.Set(target, v);
                foreach ((GameObject g, JsonElement v) in p.clicks) p.Wire(g.Raw<Button>() ?? (Button)g.Attach(typeof(Button)), "onClick", v);
            }
            p.scriptsMade.ForEach(Fill);
        }

        // First pass: objects and components; values and events once every node is there.
        void Node(JsonElement e, GameObject g)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "active": g.self = p.Value.GetBoolean(); break;
                    case "tag": g.tag = p.Value.GetString(); break;
                    case "layer": g.layer = p.Value.GetInt32(); break;
                    case "position": g.transform.localPosition = (Vector3)Convert(p.Value, typeof(Vector3)); break;
                    case "onClick": clicks.Add((g, p.Value)); break;
                    case "scripts":
                        foreach (JsonProperty s in p.Value.EnumerateObject())
                        {
                            Type t = Script(s.Name, false) ?? throw Error("no component type " + s.Name);
                            Component c = g.components.FirstOrDefault(t.IsInstanceOfType) ?? g.Attach(t);
                            values.Add((c, s.Value));
                            if (!IsEngine(t)) scriptsMade.Add(c);
                        }
                        break;
                    case "children":
                        foreach (JsonProperty c in p.Value.EnumerateObject()) Node(c.Value, g.transform.Find(c.Name).gameObject);
                        break;
                    default: throw Error("unknown key " + p.Name);
                }
            }
        }

        Exception Error(string message) { return new InvalidOperationException(file + ": " + message); }

        void Set(object target, JsonElement members)
        {
            foreach (JsonProperty p in members.EnumerateObject())
            {
                MemberInfo m = Member(target.GetType(), p.Name) ?? throw Error(target.GetType().Name + " has no member " + p.Name);
                if (typeof(UnityEvent).IsAssignableFrom(TypeOf(m))) Wire((Component)target, p.Name, p.Value);
                else Put(m, target, Convert(p.Value, TypeOf(m)));
            }
        }

        // ["Script.Method", arg?]: that public method of the script's component at the root, else the first below it; [[call], [call]...]: each in turn.
        void Wire(Component source, string member, JsonElement call)
        {
            if (call[0].ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement c in call.EnumerateArray()) Wire(source, member, c);
                return;
            }
            string[] sm = call[0].GetString().Split('.');
            Type t = Script(sm[0], false) ?? throw Error("no script " + sm[0]);
            Component target = Tree(root).Select(g => g.components.FirstOrDefault(t.IsInstanceOfType)).FirstOrDefault(c => c != null) ?? throw Error("no " + sm[0] + " in the prefab");
            int argc = call.GetArrayLength() - 1;
            MethodInfo m = t.GetMethods().FirstOrDefault(x => x.Name == sm[1] && x.GetParameters().Length == argc) ?? throw Error("no method " + call[0]);
            new Wire(source, member, target, m, argc == 0 ? null : new[] { Convert(call[1], m.GetParameters()[0].ParameterType) });
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        object Convert(JsonElement v, Type t)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.True:
                case JsonValueKind.False: return v.GetBoolean();
                case JsonValueKind.Number: return t.IsEnum ? Enum.ToObject(t, v.GetInt32()) : System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    string s = v.GetString();
                    if (t.IsEnum) return Enum.Parse(t, s);
                    if (!typeof(Object).IsAssignableFrom(t)) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                    if (s != "." && !s.StartsWith("./")) return Resources.Load(s, t);
                    GameObject g = s == "." ? root : root.transform.Find(s.Substring(2)).gameObject;
                    return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
                case JsonValueKind.Array:
                    float[] f = t == typeof(Color) || t == typeof(Vector2) || t == typeof(Vector3) ? v.EnumerateArray().Select(x => x.GetSingle()).ToArray() : null;
                    if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
                    if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                    if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                    Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    IList list = t.IsArray ? Array.CreateInstance(e, v.GetArrayLength()) : (IList)Activator.CreateInstance(t);
                    int i = 0;
                    foreach (JsonElement x in v.EnumerateArray())
                    {
                        if (t.IsArray) list[i++] = Convert(x, e);
                        else list.Add(Convert(x, e));
                    }
                    return list;
                default:
                    object made = Activator.CreateInstance(t, true);
                    Set(made, v);
                    return made;
            }
        }

        // A writable public property, else a field of any visibility, else a read-only property.
        internal static MemberInfo Member(Type type, string name)
        {
            PropertyInfo p = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p != null && p.CanWrite) return p;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members);
                if (f != null) return f;
            }
            return p;
        }

        internal static Type TypeOf(MemberInfo m) { return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType; }

        internal static object Get(MemberInfo m, object o) { return m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o); }

        internal static void Put(MemberInfo m, object o, object v)
        {
            if (m is FieldInfo f) f.SetValue(o, v);
            else ((PropertyInfo)m).SetValue(o, v);
        }

        // A component class by name, game scripts first: exact, else ignoring case.
        internal static Type Script(string name, bool gameOnly)
        {
            Type found;
            if (scripts.TryGetValue(name + gameOnly, out found)) return found;
            try
            {
                Assembly.Load("Game");
            }
            catch (IOException)
            {
            }
            List<Type> types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Object).Assembly ? !gameOnly : a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .OrderBy(IsEngine).SelectMany(a => a.GetTypes())
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            found = types.FirstOrDefault(t => t.Name == name) ?? types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            return scripts[name + gameOnly] = found;
        }

        internal static bool IsEngine(Assembly a) { return a == typeof(Object).Assembly; }

        internal static bool IsEngine(Type t) { return IsEngine(t.Assembly); }

        // The engine's own bases, whose fields are not a script's.
        internal static bool Base(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        internal static bool Serialized(FieldInfo f) { return f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)); }

        // A game script on a placeholder: null engine-typed inspector fields get a child named after the field carrying
        // that component (a GameObject: the child itself), or a blank asset named after the field; null arrays and lists become empty.
        internal static void Fill(Component c)
        {
            if (IsEngine(c.GetType())) return;
            for (Type t = c.GetType(); !Base(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || !Serialized(f) || f.GetValue(c) != null) continue;
                    object v;
                    // Unity's serializer also gives a serialized array or list an empty value
                    // rather than null; here only fields that are public, not NonSerialized, not
                    // readonly and still null are touched.
                    if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (!IsEngine(ft) || Base(ft) || ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft)) continue;
                    else if (ft == typeof(GameObject)) v = c.transform.Find(f.Name).gameObject;
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        GameObject g = c.transform.Find(f.Name).gameObject;
                        v = g.GetComponent(ft) ?? g.AddComponent(ft);
                    }
                    else v = Resources.Blank(ft, f.Name);
                    f.SetValue(c, v);
                }
            }
        }
    }
}
