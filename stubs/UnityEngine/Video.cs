// Stands in for UnityEngine.Video: a VideoPlayer keeps its settings, prepares by the next frame and plays its clip over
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
        // Handlers are run-time state, which the engine does not copy into an instantiated clone.
        sealed class Handlers { public EventHandler prepareCompleted, started, loopPointReached; }
        readonly Handlers on = new Handlers();
        public event EventHandler prepareCompleted { add { on.prepareCompleted += value; } remove { on.prepareCompleted -= value; } }
        public new event EventHandler started { add { on.started += value; } remove { on.started -= value; } }
        public event EventHandler loopPointReached { add { on.loopPointReached += value; } remove { on.loopPointReached -= value; } }

        float startedAt, pausedAt = -1f;
        int run, stops;
        bool preparing;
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

        // Preparing finishes on the next frame, as the engine reports it after the call returns.
        public void Prepare()
        {
            if (clip == null || isPrepared || preparing) return;
            preparing = true;
            int token = stops;
            EngineLoop.Later(0f, () =>
            {
                if (token != stops) return;
                preparing = false;
                isPrepared = true;
                on.prepareCompleted?.Invoke(this);
            });
        }

        public void Play()
        {
            if (clip == null || isPlaying) return;
            Prepare();
            startedAt = isPaused ? startedAt + Time.time - pausedAt : Time.time;
            pausedAt = -1f;
            isPlaying = true;
            int token = ++run;
            EngineLoop.Later(0f, () => { if (token == run) on.started?.Invoke(this); });
            Schedule(token);
        }

        // Raises loopPointReached when the clip's end comes; a looping player starts over, another stops.
        void Schedule(int token)
        {
            EngineLoop.Later(Math.Max((float)length - (Time.time - startedAt), 0f), () =>
            {
                if (token != run || !isPlaying) return;
                startedAt = Time.time;
                if (!isLooping) isPlaying = false;
                on.loopPointReached?.Invoke(this);
                if (isPlaying && token == run) Schedule(token);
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
            isPlaying = isPrepared = preparing = false;
            pausedAt = -1f;
            run++; stops++;
        }
    }
}
