/*
 * Each physics step, rotates a rigidbody so its offset axis swings toward a target transform or a
 * fixed direction, using an opposed pair of impulses. With faceMainCamera set, Start replaces the
 * target with the main camera's transform. An optional angular drag damps the spin first.
 */
using UnityEngine;

public class FaceTarget : MonoBehaviour
{
    public Transform target;

    public float force = 10f;
    public Vector3 offset = Vector3.forward;

    private Rigidbody _rigidbody;

    public bool faceMainCamera;

    public bool faceDirection;
    public Vector3 direction;

    public float angularDrag;

    public bool facePlayers;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _rigidbody.maxAngularVelocity = 100;

        if(faceMainCamera)
            target = Camera.main.transform;
    }


    private void FixedUpdate()
    {
        Vector3 wishDirection;

        if(faceDirection)
        {
            wishDirection = direction;
        }
        else
        {
            // Only reached when faceDirection is false, so target must then be assigned.
            // Normalizing keeps the turning strength independent of distance.
            wishDirection = (target.position - transform.position).normalized;
        }

        if(angularDrag > 0f)
        {
            // The factor stays between 0 and 1 only while angularDrag * deltaTime is at most 1.
            // For example, angularDrag 5 at a 0.02 s step multiplies the spin by 0.9.
            _rigidbody.angularVelocity *= 1f - angularDrag * Time.deltaTime;
        }

        _rigidbody.AddForceAtPosition(wishDirection * (Time.deltaTime * force), transform.TransformPoint(offset), ForceMode.Impulse);
        _rigidbody.AddForceAtPosition(-wishDirection * (Time.deltaTime * force), transform.TransformPoint(-offset), ForceMode.Impulse);
    }

}
