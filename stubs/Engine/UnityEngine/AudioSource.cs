// Stands in for Unity's UnityEngine.AudioSource: plays nothing, but its play position runs with game time, so
// isPlaying turns false when the clip's length has passed (unless it loops).
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        int startSample;
        float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => playing && clip != null && (loop || Position() < clip.samples);

        public int timeSamples
        {
            get => clip == null ? 0 : playing ? Position() % Math.Max(1, clip.samples) : startSample;
            set
            {
                startSample = value;
                startTime = Time.time;
            }
        }

        int Position() => startSample + (int)((Time.time - startTime) * clip.frequency);

        public void Play()
        {
            playing = true;
            timeSamples = 0;
        }

        public void Stop()
        {
            playing = false;
            startSample = 0;
        }
    }
}
