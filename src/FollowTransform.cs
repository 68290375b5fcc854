/*
 * Snaps this object's position, and optionally its rotation, onto another transform. The copy runs
 * in FixedUpdate, LateUpdate or both, as the serialized flags choose. When the followed transform
 * is gone and the destroy flag is set, the object is scheduled for destruction after 0.3 seconds.
 * SetupFollowTransform assigns the target at runtime.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
    [SerializeField]
    private Transform _followTransform;

    [SerializeField]
    private bool _fixedUpdate = true;

    [SerializeField]
    private bool _followRotation;
    [SerializeField]
    private bool _lateUpdate;

    [SerializeField]
    private bool _destroyAfterTimeIfNoFollowing;

    private void FixedUpdate()
    {
        if(_fixedUpdate)
        {
            if(_followTransform == null)
            {
                if(_destroyAfterTimeIfNoFollowing)
                {
                    Destroy(gameObject, 0.3f);
                    // Disabling stops further FixedUpdate and LateUpdate calls, so Destroy is
                    // scheduled once rather than on every step.
                    enabled = false;
                }
            }
            else
            {
                // With both flags set, the position is written twice per frame: once per physics
                // step and again after Update.
                transform.position = _followTransform.position;
                if(_followRotation)
                {
                    transform.rotation = _followTransform.rotation;
                }
            }
        }
    }
    private void LateUpdate()
    {
        if(_lateUpdate)
        {
            if(_followTransform == null)
            {
                if(_destroyAfterTimeIfNoFollowing)
                {
                    Destroy(gameObject, 0.3f);
                    enabled = false;
                }
            }
            else
            {
                transform.position = _followTransform.position;
                if(_followRotation)
                {
                    transform.rotation = _followTransform.rotation;
                }
            }
        }
    }

    public void SetupFollowTransform(Transform t)
    {
        _followTransform = t;
    }
}
