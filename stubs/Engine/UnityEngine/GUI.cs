// Stands in for Unity's UnityEngine.GUI: immediate-mode GUI state; nothing is drawn.
namespace UnityEngine
{
    public class GUI
    {
        public static Color contentColor { get; set; } = Color.white;
    }
}
