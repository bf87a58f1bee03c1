// Stand-in for Unity's UnityEngine.Object (engine not available here): names, Unity's null for destroyed objects, Destroy and Instantiate.
namespace UnityEngine
{
    public class Object
    {
        string ownName = "";
        internal bool destroyed;

        // A component shares its GameObject's name, as in Unity.
        public string name
        {
            get { return this is Component c ? c.gameObject.name : ownName; }
            set
            {
                if (this is Component c) c.gameObject.name = value;
                else ownName = value;
            }
        }

        // A destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) { Engine.Doom(obj); }

        // Scenes are never unloaded here, so every object already outlives its scene.
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloning.Make(original, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloning.Make(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloning.Make(original, parent, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloning.Make(original, parent, false, position, rotation);
        }
    }
}
