// Stand-in for the Unity engine, written from the calls that src/ makes (see README.md): animators,
// renderers, particle systems and audio, which only keep the values that scripts set. Nothing is drawn
// or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        private Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => _parameters[name] = value;

        /// <summary>
        /// A trigger stays set here, while Unity's animator consumes it when a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;

        /// <summary>
        /// A bool's value, or whether a trigger has been set.
        /// </summary>
        public bool GetBool(string name) => _parameters.TryGetValue(name, out bool value) && value;

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy._parameters = new Dictionary<string, bool>(_parameters);
            return copy;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Renderer : Component
    {
        private Material _material;
        public bool enabled = true;

        public Material material => _material ??= new Material();
    }

    public class ParticleSystem : Component
    {
        private float _startLifetime = 5f;
        private bool _emission = true;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public bool enableEmission
        {
            get => _emission;
            set => _emission = value;
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve startLifetime
            {
                get => _system._startLifetime;
                set => _system._startLifetime = value.constant;
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get => _system._emission;
                set => _system._emission = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
    }
}
