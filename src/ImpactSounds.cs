using UnityEngine;

public class ImpactSounds : MonoBehaviour
{
    public float minImpactDelay = 0.02f;
    /// <summary>
    /// Overwritten in Start, so impacts are gated from scene start.
    /// </summary>
    protected float lastImpactTime = 0.5f;
    public SoundManager.ImpactSoundBank sound;

    private void Start()
    {
        lastImpactTime = Time.time;
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // The delay is checked against lastImpactTime, which is refreshed when a sound plays.
        if (enabled && Time.time - lastImpactTime > minImpactDelay)
        {
            Trigger(collision);
        }
    }

    public void Trigger(Collision collision)
    {
        // Only hits against the Ground layer play, with loudness driven by relative impact speed.
        if (collision.gameObject.layer == (int)LayerName.Ground)
        {
            sound.Play(collision.contacts[0].point, collision.relativeVelocity.magnitude);
            lastImpactTime = Time.time;
        }
    }
}
