// Stands in for Unity's UnityEngine.Material: holds its main texture; nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }
}
