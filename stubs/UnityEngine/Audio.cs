// Stands in for the engine's audio (AudioSource, AudioClip, AudioListener, AudioLowPassFilter): settings are kept
// and read back, nothing is heard; a source plays for its clip's length on the frame loop's unscaled clock.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip current;
        float startedAt, pausedAt = -1f, oneShotEnd;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        static float Now { get { return Time.unscaledTime; } }
        float Elapsed { get { return ((pausedAt >= 0f ? pausedAt : Now) - startedAt) * Math.Abs(pitch); } }
        bool ClipRunning
        {
            get { return playing && current != null && (loop || Elapsed < current.length); }
        }
        public bool isPlaying { get { return pausedAt < 0f && (ClipRunning || Now < oneShotEnd); } }

        // Position in the clip, in seconds and in samples.
        public float time
        {
            get { return ClipRunning && current.length > 0f ? Elapsed % current.length : 0f; }
            set { if (playing) startedAt = (pausedAt >= 0f ? pausedAt : Now) - value / Math.Max(Math.Abs(pitch), 1e-6f); }
        }
        public int timeSamples
        {
            get { return current != null ? (int)(time * current.frequency) : 0; }
            set { if (current != null && current.frequency > 0) time = (float)value / current.frequency; }
        }

        public void Play() { current = clip; playing = current != null; startedAt = Now; pausedAt = -1f; }
        public void Stop() { playing = false; pausedAt = -1f; oneShotEnd = 0f; }
        public void Pause() { if (pausedAt < 0f && playing) pausedAt = Now; }
        public void UnPause() { if (pausedAt >= 0f) { startedAt += Now - pausedAt; pausedAt = -1f; } }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Now + clip.length / Math.Max(Math.Abs(pitch), 1e-6f));
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }
}
