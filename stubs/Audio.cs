// Stand-in for Unity's audio (AudioSource, AudioClip, AudioSettings, UnityEngine.Audio's AudioMixer and
// AudioMixerGroup): no sound is made; what is played is recorded. Written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        /// <summary>Host side: every clip started, in order, and the last scheduled start.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public double scheduledAt;

        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip c) => played.Add(c);
        public void PlayScheduled(double time) { scheduledAt = time; Play(); }
        public void Pause() => isPlaying = false;
    }

    public static class AudioSettings
    {
        public static double dspTime => Time.realtimeSinceStartup;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
