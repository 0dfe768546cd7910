// Stands in for Unity's UnityEngine.Time: game time advanced by EngineLoop.Step, and real time since the process started.
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }
}
