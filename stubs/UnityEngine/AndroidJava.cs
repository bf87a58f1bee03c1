// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: there is no Java here, so static calls go to the Java-class stand-ins listed below by class name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");

        // Java class name → its stand-in: (method or static field name, arguments) → result
        static readonly Dictionary<string, Func<string, object[], object>> classes = new Dictionary<string, Func<string, object[], object>>
        {
            { "com.unity3d.player.UnityPlayer", (name, args) => name == "currentActivity" ? currentActivity : throw new MissingMemberException(name) },
            { "com.norvario.toutiaoad.TT_AD", Toutiao.TT_AD.Call },
        };

        readonly Func<string, object[], object> java;

        public AndroidJavaClass(string className) : base(className)
        {
            if (!classes.TryGetValue(className, out java))
            {
                throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            java(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)java(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)java(fieldName, null);
        }
    }
}
