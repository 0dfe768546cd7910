// Stands in for Unity's UnityEngine.GUILayoutOption: an immediate-mode layout option (nothing is drawn).
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }
}
