/*
 * Handles a projectile's impacts: it hides the visuals, freezes the body, destroys itself 0.1 s
 * later and spawns particles facing along the first contact's normal. A hit under a Character
 * plays blood and, on the first such hit only, calls Pinch on its PoopSpawner and TakeDamage on
 * its PlayerCling if present; PoopSegment hits show poop particles, anything else sparks.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    Rigidbody _rigidbody;

    [SerializeField] GameObject _visuals;
    [SerializeField] ParticleSystem _poopParticles;
    [SerializeField] ParticleSystem _sparksParticles;
    [SerializeField] ParticleSystem _bloodParticles;

    /// <summary>
    /// Set after a Character hit so any later collision before destruction still spawns blood but
    /// deals no more damage.
    /// </summary>
    private bool _hasDamaged;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();    
    }

    private void OnCollisionEnter(Collision collision)
    {
        _visuals.SetActive(false);
        // Kinematic keeps the body from bouncing or falling while it lingers.
        _rigidbody.isKinematic = true;
        Destroy(this.gameObject, 0.1f);
        if (collision.gameObject.GetComponentInParent<Character>() != null)
        {
            Instantiate(_bloodParticles, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));

            if (!_hasDamaged)
            {
                PoopSpawner poopSpawner = collision.gameObject.GetComponentInParent<Character>().GetComponentInChildren<PoopSpawner>();

                if (poopSpawner != null)
                {
                    poopSpawner.Pinch();
                }

                PlayerCling playerCling = collision.gameObject.GetComponentInParent<Character>().GetComponentInChildren<PlayerCling>();

                if (playerCling != null)
                {
                    playerCling.TakeDamage();
                }
            }

            _hasDamaged = true;
        }
        else if (collision.gameObject.GetComponentInParent<PoopSegment>() != null)
        {
            Instantiate(_poopParticles, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));
        }
        else
        {
            Instantiate(_sparksParticles, collision.contacts[0].point, Quaternion.LookRotation(collision.contacts[0].normal));
        }
    }
}
