// Stand-in for the engine's particle systems: ParticleSystem keeps play state, counts the particles
// it was asked to emit and keeps its module settings; ParticleSystemRenderer keeps its settings. Nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        float startSize = 1f, shapeRadius = 1f, rateOverTime = 10f;

        public bool isPlaying { get; private set; }
        // Total particles requested through Emit since the system was made.
        public int emittedCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emittedCount += count;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // Modules are views: their setters write through to the system they came from.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value.color; }
            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value.constant; }
        }
        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value.constant; }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float maxParticleSize = 0.5f;
        public Vector3 pivot;
    }
}
