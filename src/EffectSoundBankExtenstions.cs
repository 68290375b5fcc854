global using SoundManager;
using UnityEngine;

namespace SoundManager
{
    /// <summary>
    /// Plays a random clip of a bank; an unset bank or one without clips plays nothing.
    /// </summary>
    public static class EffectSoundBankExtenstions
    {
        /// <summary>
        /// Plays at the listener, the main camera.
        /// </summary>
        public static void Play(this EffectSoundBank bank)
        {
            var camera = Camera.main;
            bank.Play(camera != null ? camera.transform.position : Vector3.zero);
        }

        public static void Play(this EffectSoundBank bank, Vector3 position)
        {
            if (bank != null)
            {
                PlayRandomClip(bank, position, bank.volume);
            }
        }

        public static void Play(this ImpactSoundBank bank, Vector3 position, float impactSpeed)
        {
            if (bank != null)
            {
                PlayRandomClip(bank, position, bank.volume * Mathf.Clamp01(impactSpeed / bank.fullVolumeSpeed));
            }
        }

        private static void PlayRandomClip(EffectSoundBank bank, Vector3 position, float volume)
        {
            if (bank.clips == null || bank.clips.Length == 0)
            {
                return;
            }

            var clip = bank.clips[Random.Range(0, bank.clips.Length)];
            AudioSource.PlayClipAtPoint(clip, position, volume);
        }
    }
}
