// Stand-in for the Unity engine (UnityEngine): AudioClip, AudioSource (clocked by unscaled time: audio ignores timeScale).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioBehaviour : Behaviour { }

    public class AudioSource : AudioBehaviour
    {
        bool m_Playing, m_Paused;
        float m_StartClock, m_Offset;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        float Elapsed => m_Paused ? m_Offset : m_Offset + (Time.unscaledTime - m_StartClock) * Math.Abs(pitch);

        // Playing from Play until the clip's length has elapsed (always, when looping), unless paused or stopped.
        public bool isPlaying => m_Playing && !m_Paused && clip != null && (loop || Elapsed < clip.length);

        public void Play() { m_Playing = true; m_Paused = false; m_Offset = 0f; m_StartClock = Time.unscaledTime; }
        public void Stop() { m_Playing = m_Paused = false; m_Offset = 0f; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }
}
