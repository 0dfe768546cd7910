// Stands in for Unity's UnityEngine.RenderTexture: holds its size and pixels (nothing renders into them).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public int depth { get; set; }
        internal Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            pixels = new Color[width * height];
        }
    }
}
