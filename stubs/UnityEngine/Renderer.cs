// Stand-in for Unity's UnityEngine.Renderer (engine not available here): holds its materials, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] list;

        // Starts with one blank material.
        public Material[] materials
        {
            get
            {
                if (list == null) list = new[] { new Material(Shader.Find("Standard")) };
                return list;
            }
            set { list = value; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }
    }
}
