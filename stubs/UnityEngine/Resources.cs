// Stand-in for Unity's UnityEngine.Resources (engine not available here): prefabs are placeholders (see Prefab), text from Resources/<path>.txt, other assets blank and named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        // The same object for the same path and type.
        internal static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        internal static Object Load(string path, Type type)
        {
            Object o;
            if (loaded.TryGetValue((type, path), out o) && o != null) return o;
            if (type == typeof(GameObject))
            {
                GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true) { placeholder = true };
                loaded[(type, path)] = prefab;
                Prefab.Build(prefab, path);
                return prefab;
            }
            if (typeof(Component).IsAssignableFrom(type)) return Load<GameObject>(path).GetComponent(type);
            if (type == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file)) return null;
                o = new TextAsset(File.ReadAllText(file)) { name = path };
            }
            else
            {
                o = Blank(type, path);
            }
            return loaded[(type, path)] = o;
        }

        // Made by its shortest constructor with default arguments.
        internal static Object Blank(Type type, string name)
        {
            ConstructorInfo c = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(x => x.GetParameters().Length).First();
            Object o = (Object)c.Invoke(c.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
            o.name = name;
            return o;
        }
    }
}
