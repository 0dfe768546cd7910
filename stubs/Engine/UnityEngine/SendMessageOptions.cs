// Stands in for Unity's UnityEngine.SendMessageOptions: whether a message with no receiver logs an error.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }
}
