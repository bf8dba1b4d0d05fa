// Stand-in for UnityEngine.ParticleSystem, its modules, MinMaxCurve/MinMaxGradient and Gradient. No particles
// are made: Play/Stop set isPlaying, and the modules (structs, as in the engine) write through to the system,
// so `var m = ps.main; m.startColor = c;` keeps the value.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Particle-system settings are plain fields on ParticleSystem. Each module property builds a
    /// new struct that holds the system, so a module's setters change the system itself, and a
    /// copied module still writes through. MinMaxCurve and MinMaxGradient convert implicitly from a
    /// float or a Color, which the defaults of rateOverTime and startColor rely on.
    /// </summary>
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
    }

    public class ParticleSystem : Component
    {
        bool playing;
        internal MinMaxGradient startColor = Color.white;
        internal bool prewarm, emissionOn = true, collisionOn;
        internal int maxParticles = 1000;
        internal MinMaxCurve rateOverTime = 10f;
        internal float shapeRadius = 1f;
        internal MinMaxGradient lifetimeColor = new MinMaxGradient(new Gradient());

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Clear does nothing here, while Unity's Clear removes every live particle of the system.
        /// </summary>
        public void Clear() { }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public CollisionModule collision => new CollisionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value; }
            public bool prewarm { get => ps.prewarm; set => ps.prewarm = value; }
            public int maxParticles { get => ps.maxParticles; set => ps.maxParticles = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionOn; set => ps.emissionOn = value; }
            public MinMaxCurve rateOverTime { get => ps.rateOverTime; set => ps.rateOverTime = value; }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.collisionOn; set => ps.collisionOn = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem ps;
            internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
            public float radius { get => ps.shapeRadius; set => ps.shapeRadius = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxGradient color { get => ps.lifetimeColor; set => ps.lifetimeColor = value; }
        }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
