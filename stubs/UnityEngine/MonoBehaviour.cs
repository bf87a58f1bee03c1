// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here): messages by reflection, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // awoken: Awake ran; live: OnEnable ran and OnDisable did not since; started: Start ran.
        internal bool awoken, live, started;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.now + time));
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.target == this);
        }

        // Runs the routine up to its first yield now, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Method(GetType(), methodName, 1) ?? Method(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
        }

        // The most derived declaration with that many parameters, private ones too, below MonoBehaviour.
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, argc), out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethod) found = m;
                }
            }
            return methods[(type, name, argc)] = found;
        }

        // Calls the message if declared; an IEnumerator result runs as a coroutine; exceptions are logged, as Unity does.
        internal bool Call(string name, params object[] args)
        {
            MethodInfo m = Method(GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(this, args) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        // Brings Awake/OnEnable/OnDisable up to date with the object's state; an inactive object's coroutines stop.
        internal void Sync()
        {
            if (destroyed) return;
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Call("Awake");
            }
            bool now = enabled && gameObject.activeInHierarchy && !destroyed;
            if (now != live)
            {
                live = now;
                Call(now ? "OnEnable" : "OnDisable");
            }
            if (!gameObject.activeInHierarchy) Engine.coroutines.ForEach(c => c.done |= c.owner == this);
        }
    }
}
