// Stands in for Unity's UnityEngine.Collider: holds its enabled flag.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
