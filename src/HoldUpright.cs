/*
 * Each physics step, pushes the point at offset along upwardDirection and the opposite point the
 * other way. This couple turns the offset axis toward upwardDirection without net push.
 */
using UnityEngine;

public class HoldUpright : MonoBehaviour
{

    public Vector3 upwardDirection = Vector3.up;

    public float force = 10f;
    public Vector3 offset = Vector3.up;

    private Rigidbody _rigidbody;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        // Raises the rigidbody's spin-speed cap so the couple can right the body quickly.
        _rigidbody.maxAngularVelocity = 100;
    }

    private void FixedUpdate()
    {
        _rigidbody.AddForceAtPosition(upwardDirection * (Time.deltaTime * force), transform.TransformPoint(offset), ForceMode.Impulse);
        _rigidbody.AddForceAtPosition(upwardDirection * (Time.deltaTime * -force), transform.TransformPoint(-offset), ForceMode.Impulse);
    }
}
