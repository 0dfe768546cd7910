// Stands in for Unity's UnityEngine.Animation: an animation component that plays nothing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
    }
}
