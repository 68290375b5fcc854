/*
 * Plays a sound at the first contact point on touching an object tagged collisionTag, and repeats
 * it during continued contact.
 */
using UnityEngine;

public class OnCollisionSound : MonoBehaviour {
    public SoundManager.EffectSoundBank onCollision;
    public string collisionTag;
    public float collisionStayPlayTime = 1f;
    private float _lastCollision;

    private void OnCollisionEnter(Collision col) {
        if (col.gameObject.CompareTag(collisionTag)) {
            _lastCollision = Time.time;
            onCollision.Play(col.contacts[0].point);
        }
    }

    private void OnCollisionStay(Collision col) {
        if (col.gameObject.CompareTag(collisionTag)) {
            // With a 1 second setting, entry at 5.0 plays, then stay replays just after 6.0.
            if (Time.time > collisionStayPlayTime + _lastCollision) {
                _lastCollision = Time.time;
                onCollision.Play(col.contacts[0].point);
            }
        }
    }

}
