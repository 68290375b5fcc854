/*
 * Plays one sound bank when the object is hurt and another when it dies, at playAtAlternate's
 * position if assigned, otherwise at this object's position.
 */
using UnityEngine;

public class DamageableAudio : MonoBehaviour, IDamageable {

    [SerializeField] private Transform playAtAlternate;
    [SerializeField] private SoundManager.EffectSoundBank onTakeDamage;
    [SerializeField] private SoundManager.EffectSoundBank onDeath;

    public void TakeDamage(DamageData damageData) {
        onTakeDamage.Play(playAtAlternate == null ? transform.position : playAtAlternate.position);
    }
    public void Die(DamageData damageData) {
        onDeath.Play(playAtAlternate == null ? transform.position : playAtAlternate.position);
    }
}
