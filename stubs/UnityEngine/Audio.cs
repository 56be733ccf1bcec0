// Stand-in for Unity audio: sources and clips keep their state (what plays, volume, mute) and make no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
        public int samples;
        public int channels = 1;
        public int frequency = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip c = new AudioClip { samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
            c.name = name;
            return c;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        public int priority = 128;
        public bool bypassEffects;
        public bool ignoreListenerVolume;
        public bool ignoreListenerPause;
        [NonSerialized] float startedAt = -1f;
        [NonSerialized] float playLength;
        [NonSerialized] bool paused;
        /// <summary>Clip last started by PlayOneShot, and how many one-shots were played (for tests).</summary>
        [NonSerialized] public AudioClip LastOneShot;
        [NonSerialized] public int OneShotCount;

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0f || paused) return false;
                return loop || Time.unscaledTime - startedAt < playLength;
            }
        }
        public float time { get { return isPlaying ? Time.unscaledTime - startedAt : 0f; } set { startedAt = Time.unscaledTime - value; } }
        public void Play() { if (clip == null) return; startedAt = Time.unscaledTime; playLength = clip.length; paused = false; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c == null) return;
            LastOneShot = c;
            OneShotCount++;
            if (!isPlaying) { startedAt = Time.unscaledTime; playLength = c.length; }
        }
        public void Stop() { startedAt = -1f; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}
