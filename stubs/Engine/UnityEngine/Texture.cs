// Stands in for Unity's UnityEngine.Texture: base of Texture2D and RenderTexture, holding the size.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected Texture()
        {
        }

        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
