// Stands in for Unity's UnityEngine.MeshRenderer: a Renderer for a MeshFilter's mesh; draws nothing.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
