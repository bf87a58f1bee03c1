// Stand-in for Unity's UnityEngine.Material (engine not available here): keeps the property values it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        // Unity keeps ints as floats too.
        public void SetInt(string name, int value) { floats[name] = value; }
    }
}
