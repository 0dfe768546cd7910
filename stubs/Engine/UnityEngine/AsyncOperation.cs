// Stands in for Unity's UnityEngine.AsyncOperation: an engine operation; the stand-in's are done at once.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        public float progress => isDone ? 1f : 0f;
    }
}
