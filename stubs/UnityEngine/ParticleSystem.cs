// A stand-in for the Unity engine: a particle system that only keeps whether it emits.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _emissionEnabled = true;

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>
        /// A view on its particle system's emission, as in Unity.
        /// </summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get => _system._emissionEnabled;
                set => _system._emissionEnabled = value;
            }
        }
    }
}
