// Stands in for Unity's UnityEngine.Microphone: one device whose clip fills with a quiet 440 Hz tone as Time.time passes.
namespace UnityEngine
{
    public sealed class Microphone
    {
        public const string DeviceName = "Built-in Microphone";

        static AudioClip clip;
        static bool looping, recording;
        static float startTime;
        static long written;

        public static string[] devices { get { return new[] { DeviceName }; } }

        /// <summary>
        /// The deviceName argument is ignored in this stub, so any name, null included, starts the
        /// one built-in device; Unity takes only null or an empty name as the default microphone.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
            clip.beforeRead = Fill;
            looping = loop;
            recording = true;
            startTime = Time.time;
            written = 0;
            return clip;
        }

        public static void End(string deviceName)
        {
            Fill();
            recording = false;
        }

        public static bool IsRecording(string deviceName)
        {
            Fill();
            return recording;
        }

        public static int GetPosition(string deviceName)
        {
            Fill();
            return clip == null ? 0 : (int)(written % clip.samples);
        }

        static void Fill()
        {
            if (!recording)
            {
                return;
            }
            int n = clip.samples, f = clip.frequency;
            long target = (long)((Time.time - startTime) * f);
            if (!looping && target >= n)
            {
                target = n;
                recording = false;
            }
            if (target <= written)
            {
                return;
            }
            for (long i = System.Math.Max(written, target - n); i < target; i++)
            {
                clip.data[i % n] = 0.05f * Mathf.Sin(2f * Mathf.PI * 440f * (i % f) / f);
            }
            written = target;
        }
    }
}
