// Stands in for Unity's UnityEngine.AudioClip: holds real sample data (interleaved floats); reads and writes wrap around the clip.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float[] data;
        internal System.Action beforeRead;

        public int channels { get; private set; }
        public int frequency { get; private set; }
        public int samples { get { return data.Length / channels; } }
        public float length { get { return (float)samples / frequency; } }

        AudioClip()
        {
        }

        /// <summary>
        /// The _3D and stream flags are ignored, so every clip holds all its samples; in Unity a
        /// streamed clip makes its data as it plays.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            beforeRead?.Invoke();
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = this.data[(start + i) % this.data.Length];
            }
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                this.data[(start + i) % this.data.Length] = data[i];
            }
            return true;
        }
    }
}
