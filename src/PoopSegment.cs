/*
 * One link of the strand, caching its joint and body for PoopSpawner, which chains segments
 * together. Initialize varies each segment's visual size slightly and can give it the strand's
 * colour.
 */
using System;
using UnityEngine;

public class PoopSegment : MonoBehaviour
{
    private ConfigurableJoint _joint;
    private Rigidbody _rigidbody;

    [SerializeField] private MeshRenderer _renderer;
    [SerializeField] private bool _randomColour;
    
    private Collider _collider;

    public ConfigurableJoint Joint => _joint;
    public Rigidbody Rigidbody => _rigidbody;

    public Collider Collider => _collider;

    private void Awake()
    {
        _joint = GetComponent<ConfigurableJoint>();
        _rigidbody = GetComponent<Rigidbody>();
    }

    public void Initialize(Color colour)
    {
        // Randomises the visual scale by up to ±0.15 per axis, and takes the strand's colour when
        // _randomColour is set.
        _renderer.transform.localScale += Vector3.one * UnityEngine.Random.Range(-1f, 1f) * 0.15f;
        if (_randomColour)
        {
            _renderer.material.color = colour;
        }
        // Fetches the body here too, in case Initialize runs before Awake, as it would for an
        // object that is not yet active.
        if (_rigidbody == null)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }
    }
}
