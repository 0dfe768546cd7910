// Stands in for Unity's UnityEngine.AndroidJavaClass: a Java class handle whose calls are recorded in AndroidJavaObject.Calls.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
