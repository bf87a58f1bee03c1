// Part of the stand-in for Unity's Object.Instantiate (engine not available here): copies a hierarchy with its components, pointing references inside it to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloning
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The copy of original (a GameObject or a component), named "name(Clone)"; Awake/OnEnable run after it is placed.
        internal static Object Make(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                if (pair.Key is GameObject g) g.wires.ForEach(w => w.CopyTo(map));
            }
            Transform t = copy.transform;
            t.SetParent(parent, false);
            if (worldPositionStays)
            {
                t.position = source.transform.position;
                t.eulerAngles = source.transform.eulerAngles;
            }
            if (position != null)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            copy.SyncTree();
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { self = source.self, tag = source.tag, layer = source.layer, placeholder = source.placeholder };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.CopyFrom(source.transform);
            foreach (Component c in source.components)
            {
                if (!(c is Transform)) map[c] = g.Attach(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(g.transform, false);
            }
            return g;
        }

        // Unity's serialized fields: a game class's public ones, every field of an engine class; readonly ones stay as made.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
            for (Type t = from.GetType(); !Prefab.Base(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!f.IsInitOnly && (Prefab.IsEngine(t) || Prefab.Serialized(f)) && Copied(f.FieldType))
                    {
                        f.SetValue(to, Value(f.GetValue(from), map));
                    }
                }
            }
        }

        // Values, strings, objects, arrays and lists of them, [Serializable] game classes; not delegates, events, dictionaries.
        static bool Copied(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Copied(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copied(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t) && !typeof(UnityEngine.Events.UnityEvent).IsAssignableFrom(t);
        }

        static object Value(object v, Dictionary<Object, Object> map)
        {
            // A null field stays null in the copy here. Unity's serializer instead gives the copy
            // a new default instance where the original held null in a field of a [Serializable]
            // game class.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map), i);
                return copy;
            }
            object made = Activator.CreateInstance(v.GetType(), true);
            if (v is IList list)
            {
                foreach (object item in list) ((IList)made).Add(Value(item, map));
            }
            else
            {
                CopyFields(v, made, map);
            }
            return made;
        }
    }
}
