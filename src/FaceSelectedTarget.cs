/*
 * Each physics step, turns a rigidbody toward the point held by PlayerTargetSelector. It does this
 * only while a selector instance exists, that selector has a target, and the linked PoopSpawner
 * has not grabbed anything.
 */
using UnityEngine;

public class FaceSelectedTarget : MonoBehaviour
{
    public float force = 10f;
    public Vector3 offset = Vector3.down;

    [SerializeField]
    private PoopSpawner _poopSpawner;

    private Rigidbody _rigidbody;

    private void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _rigidbody.maxAngularVelocity = 100;
    }

    private void FixedUpdate()
    {
        if (PlayerTargetSelector.HasInstance &&
            PlayerTargetSelector.Instance.HasTarget &&
            !_poopSpawner.HasGrabbed)
        {
            Vector3 wishDirection = PlayerTargetSelector.Instance.SelectedPoint - transform.position;

            // Equal and opposite impulses at offset and -offset form a couple, so the body turns
            // with little net push. The direction is not normalized, so farther points turn it
            // harder.
            _rigidbody.AddForceAtPosition(wishDirection * (Time.deltaTime * force), transform.TransformPoint(offset), ForceMode.Impulse);
            _rigidbody.AddForceAtPosition(-wishDirection * (Time.deltaTime * force), transform.TransformPoint(-offset), ForceMode.Impulse);
        }
    }

}
