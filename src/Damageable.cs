/*
 * Tracks health for one object and relays each hit and its death to every IDamageable component on
 * the same object, found once in Awake.
 */
using UnityEngine;

public class Damageable : MonoBehaviour {
    [SerializeField] private bool _invulnerable;
    private float _currentHealth;
    [SerializeField] private float _maxHealth;
    private bool _isDead;

    private IDamageable[] _damageables;

    public bool Invulnerable {
        get {
            return _invulnerable;
        }
    }

    public float CurrentHealth {
        get {
            return _currentHealth;
        }
    }

    public float MaxHealth {
        get {
            return _maxHealth;
        }
    }

    public bool IsDead {
        get {
            return _isDead;
        }
    }

    private void Awake() {
        _currentHealth = _maxHealth;
        // Listeners are cached here, so IDamageable components added after Awake get no calls.
        _damageables = GetComponents<IDamageable>();
    }

    public void SetInvulnerable(bool flag) {
        _invulnerable = flag;
    }

    /// <summary>
    /// Heals by amount, capped at _maxHealth: 8 of 10 plus 5 gives 10.
    /// </summary>
    public void GetHealth(float amount) {
        _currentHealth += amount;

        if (_currentHealth > _maxHealth) {
            _currentHealth = _maxHealth;
        }
    }

    public void TakeDamage(DamageData damageData) {
        if (_invulnerable) {
            return;
        }

        // On a killing hit Die runs first, so listeners get Die before TakeDamage; hits after
        // death still lower health and reach listeners.
        _currentHealth -= damageData.Amount;

        if (_currentHealth <= 0f) {
            Die(damageData);
        }

        foreach (var damageable in _damageables) {
            damageable.TakeDamage(damageData);
        }
    }

    public void Die(DamageData damageData) {
        // Ignored once dead, so listeners hear Die at most once.
        if (_isDead || _invulnerable) {
            return;
        }

        _isDead = true;
        foreach (var damageable in _damageables) {
            damageable.Die(damageData);
        }
    }
}
