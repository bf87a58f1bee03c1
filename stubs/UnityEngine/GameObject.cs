// Stand-in for Unity's UnityEngine.GameObject (engine not available here): components, active flag, tag, layer; every transform is a RectTransform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        // asset: part of a prefab, never in the scene; placeholder: makes what scripts ask of it (see Prefab)
        internal bool asset, placeholder, self = true;
        internal readonly List<Wire> wires = new List<Wire>();

        /// <summary>
        /// Any string is taken; Unity throws for a tag the project does not define.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept; Unity logs an error for a layer outside 0..31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = (Transform)Attach(typeof(RectTransform));
            if (!asset) Engine.roots.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { return self && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // Unity's obsolete getter.
        public bool active { get { return activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            SyncTree();
        }

        // An active object by name, or by path "a/b" (a found anywhere); on a placeholder the path's missing children are made.
        public static GameObject Find(string name) { return Find(name, true); }

        internal static GameObject Find(string path, bool make)
        {
            string[] parts = path.Trim('/').Split('/');
            Transform maker = null;
            string rest = null;
            foreach (GameObject g in Active(Engine.roots))
            {
                if (g.name != parts[0]) continue;
                Transform t = g.transform;
                int i = 1;
                for (Transform next; i < parts.Length && (next = Named(t, parts[i])) != null; i++) t = next;
                if (i == parts.Length) return t.gameObject;
                if (maker == null && t.gameObject.placeholder)
                {
                    maker = t;
                    rest = string.Join("/", parts.Skip(i));
                }
            }
            Transform made = make && maker != null ? maker.Find(rest) : null;
            return made != null && made.gameObject.activeInHierarchy ? made.gameObject : null;
        }

        // The active child of that name; "name#k" (for host paths): the k-th of them from 0, as Show lists them.
        static Transform Named(Transform t, string part)
        {
            int k = part.LastIndexOf('#'), n = 0;
            if (k < 0 || !int.TryParse(part.Substring(k + 1), out n)) k = part.Length;
            return t.children.Where(c => c.name == part.Substring(0, k) && c.gameObject.self).ElementAtOrDefault(n);
        }

        // Active objects depth first, in sibling order.
        internal static IEnumerable<GameObject> Active(IEnumerable<GameObject> list)
        {
            foreach (GameObject g in list.ToArray())
            {
                if (!g.self || g.destroyed) continue;
                yield return g;
                foreach (GameObject c in Active(g.transform.children.Select(t => t.gameObject))) yield return c;
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        // A placeholder adds a missing engine component (of UnityEngine's namespaces; not an interface or abstract type); game and plug-in scripts stay missing, as on real objects.
        public Component GetComponent(Type type)
        {
            // A type that is neither a component nor an interface gives null here; Unity throws.
            Component c = components.FirstOrDefault(type.IsInstanceOfType);
            if (c == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Namespace?.StartsWith("UnityEngine") == true) c = AddComponent(type);
            return c;
        }

        // Without making anything.
        internal T Raw<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // On a placeholder the script's fields are filled first, then Awake and OnEnable run if the object is active.
        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (placeholder) Prefab.Fill(c);
            if (c is MonoBehaviour b) b.Sync();
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && !asset) Engine.behaviours.Add(b);
            return c;
        }

        internal void SyncTree()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Sync();
            foreach (Transform t in transform.children.ToArray()) t.gameObject.SyncTree();
        }

        // SendMessage: every script of an active object declaring the method, with the value or without parameters.
        internal void Send(string methodName, object[] args)
        {
            if (!activeInHierarchy) return;
            bool found = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = args.Length == 1 ? MonoBehaviour.Method(b.GetType(), methodName, 1) : null;
                bool fits = m != null && (args[0] == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0]));
                found |= fits ? b.Call(methodName, args) : b.Call(methodName);
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
