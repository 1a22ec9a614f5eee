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
        // Play state is run-time state, which the engine does not copy into an instantiated clone.
        sealed class Run { public AudioClip current; public float startedAt, pausedAt = -1f; public bool playing; }
        readonly Run r = new Run();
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
        float Elapsed { get { return ((r.pausedAt >= 0f ? r.pausedAt : Now) - r.startedAt) * Math.Abs(pitch); } }
        bool ClipRunning
        {
            get { return r.playing && r.current != null && (loop || Elapsed < r.current.length); }
        }
        public bool isPlaying { get { return r.pausedAt < 0f && ClipRunning; } }

        // Position in the clip, in seconds and in samples.
        public float time { get { return ClipRunning && r.current.length > 0f ? Elapsed % r.current.length : 0f; } }
        public int timeSamples { get { return ClipRunning ? (int)(time * r.current.frequency) : 0; } }

        public void Play() { r.current = clip; r.playing = r.current != null; r.startedAt = Now; r.pausedAt = -1f; }
        public void Stop() { r.playing = false; r.pausedAt = -1f; }
        public void Pause() { if (r.pausedAt < 0f && r.playing) r.pausedAt = Now; }
        public void UnPause() { if (r.pausedAt >= 0f) { r.startedAt += Now - r.pausedAt; r.pausedAt = -1f; } }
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
