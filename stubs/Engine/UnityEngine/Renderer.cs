// Stands in for Unity's UnityEngine.Renderer: holds its enabled flag and material; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        bool own;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => shared;
            set
            {
                shared = value;
                own = false;
            }
        }

        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!own && shared != null)
                {
                    string name = shared.name;
                    shared = (Material)Instantiate(shared);
                    shared.name = name + " (Instance)";
                    own = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                own = true;
            }
        }
    }
}
