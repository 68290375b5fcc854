/*
 * Spawns a copy of the particle system at each hit point, facing along the hit's surface normal.
 */
using UnityEngine;

public class OnDamageableEffects : MonoBehaviour, IDamageable {
    [SerializeField] private ParticleSystem onTakeDamage;

    public void TakeDamage(DamageData damageData) {
        Instantiate(onTakeDamage, damageData.Position, Quaternion.LookRotation(damageData.Normal));
    }

    public void Die(DamageData damageData) { }
}
