// Stands in for UnityEngine.ParticleSystem: module settings are kept and read back, play state runs on the
// frame loop's clock (a system that does not loop stops after its duration and its particles' lifetime);
// no particle is simulated or drawn: the live particles are those a script sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every setting in one Settings struct that the module structs read and write through
    /// the owning system, and times play, pause and resume from Time.time; unlike Unity, the
    /// shape-type enum declares only seven of the engine's shapes.
    /// </summary>
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12 }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

    public class ParticleSystem : Component
    {
        // A value, so a copy made by Instantiate never shares changes with its source.
        struct Settings
        {
            public float duration, startSpeedMultiplier, startSizeMultiplier;
            public bool loop, colorOverLifetimeEnabled;
            public int maxParticles;
            public MinMaxCurve startLifetime, startSpeed, startSize, rateOverTime;
            public MinMaxGradient startColor;
            public ParticleSystemShapeType shapeType;
            public Mesh shapeMesh;
            public Vector3 shapeScale;
        }
        Settings settings = new Settings
        {
            duration = 5f, startSpeedMultiplier = 1f, startSizeMultiplier = 1f, loop = true, maxParticles = 1000,
            startLifetime = 5f, startSpeed = 5f, startSize = 1f, rateOverTime = 10f, startColor = Color.white,
            shapeType = ParticleSystemShapeType.Cone, shapeScale = Vector3.one
        };
        List<Particle> particles = new List<Particle>();
        bool playing;
        float startedAt, pausedAt = -1f;

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        float Elapsed { get { return (pausedAt >= 0f ? pausedAt : Time.time) - startedAt; } }
        /// <summary>
        /// A system that does not loop counts as playing until duration plus the largest start
        /// lifetime has passed, not until its last particle dies as in Unity: duration 5 and
        /// lifetime 5 stop it 10 seconds after Play, with paused time not counted.
        /// </summary>
        public bool isPlaying { get { return playing && pausedAt < 0f && (settings.loop || Elapsed < settings.duration + settings.startLifetime.constantMax); } }
        public int particleCount { get { return particles.Count; } }
        public bool IsAlive(bool withChildren = true) { return Systems(withChildren).Any(s => s.isPlaying || s.particles.Count > 0); }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var s in Systems(withChildren))
            {
                if (s.pausedAt >= 0f) { s.startedAt += Time.time - s.pausedAt; s.pausedAt = -1f; }
                else if (!s.isPlaying) s.startedAt = Time.time;
                s.playing = true;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var s in Systems(withChildren))
            {
                s.playing = false; s.pausedAt = -1f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) s.particles = new List<Particle>();
            }
        }
        public void Pause(bool withChildren = true) { foreach (var s in Systems(withChildren)) if (s.isPlaying) s.pausedAt = Time.time; }
        public void Clear(bool withChildren = true) { foreach (var s in Systems(withChildren)) s.particles = new List<Particle>(); }

        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size)
        {
            particles = new List<Particle>(buffer);
            particles.RemoveRange(Math.Min(size, buffer.Length), Math.Max(buffer.Length - size, 0));
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem system) { p = system; }
            public float duration { get { return p.settings.duration; } set { p.settings.duration = value; } }
            public bool loop { get { return p.settings.loop; } set { p.settings.loop = value; } }
            public int maxParticles { get { return p.settings.maxParticles; } set { p.settings.maxParticles = value; } }
            public MinMaxCurve startLifetime { get { return p.settings.startLifetime; } set { p.settings.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return p.settings.startSpeed; } set { p.settings.startSpeed = value; } }
            public MinMaxCurve startSize { get { return p.settings.startSize; } set { p.settings.startSize = value; } }
            public float startSpeedMultiplier { get { return p.settings.startSpeedMultiplier; } set { p.settings.startSpeedMultiplier = value; } }
            public float startSizeMultiplier { get { return p.settings.startSizeMultiplier; } set { p.settings.startSizeMultiplier = value; } }
            public MinMaxGradient startColor { get { return p.settings.startColor; } set { p.settings.startColor = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem system) { p = system; }
            public MinMaxCurve rateOverTime { get { return p.settings.rateOverTime; } set { p.settings.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem p;
            internal ShapeModule(ParticleSystem system) { p = system; }
            public ParticleSystemShapeType shapeType { get { return p.settings.shapeType; } set { p.settings.shapeType = value; } }
            public Mesh mesh { get { return p.settings.shapeMesh; } set { p.settings.shapeMesh = value; } }
            public Vector3 scale { get { return p.settings.shapeScale; } set { p.settings.shapeScale = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem p;
            internal ColorOverLifetimeModule(ParticleSystem system) { p = system; }
            public bool enabled { get { return p.settings.colorOverLifetimeEnabled; } set { p.settings.colorOverLifetimeEnabled = value; } }
        }

        /// <summary>
        /// Unlike Unity's MinMaxCurve there is no mode or curve, so the two-value constructor does
        /// not mark the curve as two constants.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public MinMaxCurve(float constant) : this() { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) : this() { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            Color colorMin, colorMax;
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get { return colorMax; } set { colorMax = value; } }
            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        /// <summary>
        /// Holds only four of Unity's particle properties; velocity, size and the rest are absent.
        /// </summary>
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Color32 startColor { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }
    }
}
