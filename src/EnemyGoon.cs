using UnityEngine;

/// <summary>
/// A goon's root: raises the alarm once, and can be knocked out.
/// </summary>
public class EnemyGoon : MonoBehaviour
{
    [SerializeField] private Rigidbody _hipsBody;
    [SerializeField] private SoundManager.EffectSoundBank _alertSound;

    private bool _isAlert;

    public Rigidbody HipsBody => _hipsBody;

    public void BecomeAlert()
    {
        if (_isAlert)
        {
            return;
        }

        _isAlert = true;
        _alertSound.Play(_hipsBody.transform.position);
    }

    /// <summary>
    /// Stops its guns, throws its hips by force as a change of velocity and deals its whole health
    /// as damage.
    /// </summary>
    public void KnockOut(Vector3 force)
    {
        foreach (var gun in GetComponentsInChildren<EnemyGun>())
        {
            gun.Deactivate();
        }

        _hipsBody.AddForce(force, ForceMode.VelocityChange);

        var damageable = GetComponent<Damageable>();
        if (damageable != null)
        {
            var normal = force != Vector3.zero ? force.normalized : Vector3.up;
            damageable.TakeDamage(new DamageData(DamageType.Normal, (int)damageable.MaxHealth, _hipsBody.transform.position, normal));
        }
    }
}
