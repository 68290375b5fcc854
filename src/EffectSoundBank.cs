using System;
using UnityEngine;

namespace SoundManager
{
    /// <summary>
    /// Clips to pick from at random each time the effect plays.
    /// </summary>
    [Serializable]
    public class EffectSoundBank
    {
        public AudioClip[] clips;
        public float volume = 1f;
    }
}
