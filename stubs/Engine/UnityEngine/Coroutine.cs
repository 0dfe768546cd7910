// Stands in for Unity's UnityEngine.Coroutine: a running coroutine, stepped by the frame loop; yielding it waits for its end.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine()
        {
        }
    }
}
