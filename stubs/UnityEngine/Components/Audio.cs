// Stand-in for the Unity engine: AudioClip, AudioSource and AudioListener. No sound is made. A source plays
// its clip in real (unscaled) time at its pitch: a clip that is not looped stops at its end. One-shots are
// recorded in playedOneShots. AudioListener.volume is global, reset by Host.Reset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// AudioClip.Create keeps only the name, the sample count and the frequency: the channel count
    /// and the stream flag are dropped, where Unity's clip keeps its channel count.
    /// </summary>
    public sealed class AudioClip : Object
    {
        AudioClip() { }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        float m_Pitch = 1f;
        AudioClip m_Clip;
        [NonSerialized] bool playing;
        [NonSerialized] float m_Time;
        [NonSerialized] float lastSync;
        [NonSerialized] List<OneShot> oneShots = new List<OneShot>();

        public struct OneShot
        {
            public AudioClip clip;
            public float volumeScale;
            public float pitch;
        }

        public float volume { get => m_Volume; set => m_Volume = Math.Clamp(value, 0f, 1f); }
        public float pitch { get { Sync(); return m_Pitch; } set { Sync(); m_Pitch = Math.Clamp(value, -3f, 3f); } }
        public bool loop { get; set; }
        public AudioClip clip { get => m_Clip; set { if (!ReferenceEquals(m_Clip, value)) { m_Clip = value; playing = false; m_Time = 0f; } } }
        public bool isPlaying { get { Sync(); return playing; } }
        public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = Math.Max(value, 0f); } }
        // Stand-in extra for the host: every PlayOneShot, in order (clip, volume scale, the source's pitch then).
        public IReadOnlyList<OneShot> playedOneShots => oneShots ??= new List<OneShot>();

        public void Play()
        {
            Sync();
            if (m_Clip == null || !CanPlay()) return;
            playing = true;
            m_Time = 0f;
        }

        public void Stop()
        {
            playing = false;
            m_Time = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !CanPlay()) return;
            (oneShots ??= new List<OneShot>()).Add(new OneShot { clip = clip, volumeScale = volumeScale, pitch = m_Pitch });
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        void Sync()
        {
            float now = Time.unscaledTime;
            if (playing)
            {
                m_Time += (now - lastSync) * Math.Abs(m_Pitch);
                float length = m_Clip != null ? m_Clip.length : 0f;
                if (m_Time >= length && now > lastSync)
                {
                    if (loop) m_Time = length > 0f ? m_Time % length : 0f;
                    else { playing = false; m_Time = 0f; }
                }
            }
            lastSync = now;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        static float s_Volume = 1f;

        public static float volume { get => s_Volume; set => s_Volume = Math.Clamp(value, 0f, 1f); }

        internal static void ResetState()
        {
            s_Volume = 1f;
        }
    }
}
