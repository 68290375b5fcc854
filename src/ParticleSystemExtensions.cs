/*
 * Switches emission on or off through the emission module, a struct whose setters still reach the
 * system; particles already alive are left alone.
 */
using UnityEngine;

namespace Framework
{
    public static class ParticleSystemExtensions
    {
        public static void EnableEmission(this ParticleSystem particleSystem)
        {
            var emission = particleSystem.emission;
            emission.enabled = true;
        }

        public static void DisableEmission(this ParticleSystem particleSystem)
        {
            var emission = particleSystem.emission;
            emission.enabled = false;
        }
    }
}
