// Stands in for Unity's UnityEngine.MeshFilter: holds the object's mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
