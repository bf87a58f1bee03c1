// Part of the stand-in for Unity's persistent event listeners (engine not available here): an event set in a prefab description calls Script.Method(arg); copies follow Instantiate (object arguments too).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal class Wire
    {
        readonly Component source, target;
        readonly string member;
        readonly MethodInfo method;
        readonly object[] args;

        // source.member is a UnityEvent (a field or property) whose AddListener takes a parameterless delegate.
        internal Wire(Component source, string member, Component target, MethodInfo method, object[] args)
        {
            this.source = source;
            this.member = member;
            this.target = target;
            this.method = method;
            this.args = args;
            source.gameObject.wires.Add(this);
            MemberInfo m = Prefab.Member(source.GetType(), member);
            object ev = Prefab.Get(m, source);
            if (ev == null)
            {
                ev = Activator.CreateInstance(Prefab.TypeOf(m));
                Prefab.Put(m, source, ev);
            }
            MethodInfo add = ev.GetType().GetMethod("AddListener");
            add.Invoke(ev, new object[] { Delegate.CreateDelegate(add.GetParameters()[0].ParameterType, this, nameof(Fire)) });
        }

        internal void CopyTo(Dictionary<Object, Object> map)
        {
            Object t;
            new Wire((Component)map[source], member, map.TryGetValue(target, out t) ? (Component)t : target, method, args == null ? null : Array.ConvertAll(args, a => a is Object o && map.TryGetValue(o, out Object c) ? c : a));
        }

        void Fire()
        {
            if (target == null) return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
