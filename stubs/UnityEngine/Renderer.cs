// Stand-in for Unity's UnityEngine.Renderer (engine not available here): holds its materials, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] ownMaterials;

        // Starts with one blank material.
        public Material[] materials
        {
            get
            {
                if (ownMaterials == null) ownMaterials = new[] { new Material(Shader.Find("Standard")) };
                // The array itself, unlike Unity's copy.
                return ownMaterials;
            }
            set { ownMaterials = value; }
        }

        public Material material
        {
            get { return materials[0]; }
            set { materials[0] = value; }
        }
    }
}
