// Stands in for Unity's UnityEngine.QualitySettings: holds the quality values; nothing is rendered.
namespace UnityEngine
{
    public sealed class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }
}
