// Stands in for Unity's UnityEngine.WaitForSeconds: a coroutine resumes once this much game time has passed.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
