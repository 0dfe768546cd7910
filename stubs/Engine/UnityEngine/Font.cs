// Stands in for Unity's UnityEngine.Font: a named font with no glyphs.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
