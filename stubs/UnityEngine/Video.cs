// Stands in for UnityEngine.Video: a VideoPlayer keeps its settings, prepares at once and plays its clip over
// the clip's length on the frame loop's clock, raising its events; no picture is decoded or shown.
using System;

namespace UnityEngine.Video
{
    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally, FitInside, FitOutside, Stretch }
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

    public sealed class VideoClip : Object
    {
        public double length { get; set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;

        float startedAt, pausedAt = -1f;
        int run;
        public VideoClip clip { get; set; }
        public VideoAspectRatio aspectRatio { get; set; } = VideoAspectRatio.FitHorizontally;
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        public RenderTexture targetTexture { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get { return pausedAt >= 0f; } }
        public double length { get { return clip != null ? clip.length : 0.0; } }
        public double time
        {
            get { return isPlaying || isPaused ? ((pausedAt >= 0f ? pausedAt : Time.time) - startedAt) : 0.0; }
        }

        public void Prepare()
        {
            if (clip == null || isPrepared) return;
            isPrepared = true;
            prepareCompleted?.Invoke(this);
        }

        public void Play()
        {
            if (clip == null || isPlaying) return;
            Prepare();
            startedAt = isPaused ? startedAt + Time.time - pausedAt : Time.time;
            pausedAt = -1f;
            isPlaying = true;
            started?.Invoke(this);
            Schedule();
        }

        // Raises loopPointReached when the clip's end comes; a looping player starts over, another stops.
        void Schedule()
        {
            int token = ++run;
            EngineLoop.Later(Math.Max((float)length - (Time.time - startedAt), 0f), () =>
            {
                if (token != run || !isPlaying) return;
                startedAt = Time.time;
                if (!isLooping) isPlaying = false;
                loopPointReached?.Invoke(this);
                if (isPlaying) Schedule();
            });
        }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = Time.time;
            isPlaying = false;
            run++;
        }

        public void Stop()
        {
            isPlaying = isPrepared = false;
            pausedAt = -1f;
            run++;
        }
    }
}
