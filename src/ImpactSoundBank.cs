using System;

namespace SoundManager
{
    /// <summary>
    /// An effect that grows louder with the impact speed, up to its volume at fullVolumeSpeed.
    /// </summary>
    [Serializable]
    public class ImpactSoundBank : EffectSoundBank
    {
        public float fullVolumeSpeed = 10f;
    }
}
