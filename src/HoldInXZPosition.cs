/*
 * Each physics step, pulls a rigidbody back toward the X and Z of its Start position. The velocity
 * change is proportional to the offset, with the Y component passed through WithY(0).
 */
using Framework;
using UnityEngine;

public class HoldInXZPosition : MonoBehaviour
{

    [SerializeField]
    private float _holdForce = 10f;

    private Vector3 _startPosition;
    private Rigidbody _rigidbody;

    void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _startPosition = transform.position;
    }

    void FixedUpdate()
    {
        Vector3 wishDirection = _startPosition - transform.position;
        // Example: 2 units away at a 0.02 s step with _holdForce 10 adds 0.4 units/s toward the
        // start, regardless of mass.
        _rigidbody.AddForce(wishDirection.WithY(0) * Time.deltaTime * _holdForce, ForceMode.VelocityChange);
    }
}
