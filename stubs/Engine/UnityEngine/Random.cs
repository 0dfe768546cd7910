// Stands in for Unity's UnityEngine.Random: int Range is max-exclusive, float Range max-inclusive.
namespace UnityEngine
{
    public sealed class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// Never gives 1.0 here, since NextDouble stays below 1, while Unity's value can return
        /// 1.0.
        /// </summary>
        public static float value { get { lock (rng) { return (float)rng.NextDouble(); } } }

        public static int Range(int min, int max)
        {
            if (min >= max)
            {
                return min;
            }
            lock (rng)
            {
                return rng.Next(min, max);
            }
        }

        public static float Range(float min, float max)
        {
            float t;
            lock (rng)
            {
                t = rng.Next(0, 16777217) / 16777216f;
            }
            return min + (max - min) * t;
        }
    }
}
