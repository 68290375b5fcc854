/*
 * PoopSpawner puts this on the strand's tip segment, calls Initialize with itself and then
 * TryGrab(true) to arm it. While armed, Update and the collision callbacks read the player's
 * selected point from PlayerTargetSelector to decide what to hold. Each grab adds a locked
 * ConfigurableJoint to this object and records it, plus the held Rigidbody when there is one, in
 * the lists that HasGrabbed reads. The spawner later calls GetGoon, pushes held bodies with
 * AddForceToGrabbedBodies and releases everything with StopGrab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tip of the strand. While grabbing is armed it sticks to the first grabbable body in range or to
/// a Ground layer surface near the player's target, and disarms itself after the first grab.
/// </summary>
public class PoopGrabber : MonoBehaviour
{
    private PoopSegment _poopSegment;
    [SerializeField] private float _grabRange = 0.5f;
    [SerializeField] private LayerMask _grabMask;
    [SerializeField] private Rigidbody _poopAnchorPrefab;
    private Rigidbody _anchor;
    private PoopSpawner _spawner;

    [SerializeField] private SoundManager.EffectSoundBank _stickSound;

    private bool _canGrab;
    /// <summary>
    /// Bodies held through joints. AddForceToGrabbedBodies and GetGoon walk this list, and StopGrab
    /// empties it.
    /// </summary>
    List<Rigidbody> _grabbedBodies = new List<Rigidbody>();
    List<Joint> _joints = new List<Joint>();
    public ParticleSystem onHitEffect;
    
    public Rigidbody Anchor => _anchor;
    /// <summary>
    /// A wall grab with no Grabbable adds only a joint, which is why joints are counted here as
    /// well as bodies.
    /// </summary>
    public bool HasGrabbed => _grabbedBodies.Count > 0 || _joints.Count > 0;

    public void Initialize(PoopSpawner spawner)
    {
        _spawner = spawner;
    }
    
    private void Awake()
    {
        _poopSegment = GetComponent<PoopSegment>();
    }

    private void Update()
    {
        if (_canGrab)
        {
            // Several colliders can overlap in one frame; the loop stops at the first body grabbed.
            foreach (var collider in Physics.OverlapSphere(transform.position, _grabRange, _grabMask))
            {
                if (collider.attachedRigidbody)
                {
                    var grabbable = collider.attachedRigidbody.GetComponent<Grabbable>();
                    // Bodies in the spawner's ToIgnore list are never grabbed by proximity.
                    if (grabbable && !_spawner.ToIgnore.Contains(grabbable.Rigidbody))
                    {
                        _canGrab = false;
                        _grabbedBodies.Add(collider.attachedRigidbody);
                        var joint = gameObject.AddComponent<ConfigurableJoint>();
                        // The joint pins a point 0.25 below this object's origin, in its local
                        // space, to the held body. Locking the three linear axes leaves rotation
                        // to the joint's angular settings.
                        joint.anchor = -Vector3.up * 0.25f;
                        joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
                        joint.connectedBody = collider.attachedRigidbody;

                        // Casts toward the selected point on the Grabbable layer only. On a hit,
                        // the joint moves from the grabbable's body to the hit body's parent
                        // Rigidbody, pinned at the exact hit point.
                        if (Physics.SphereCast(
                                new Ray(transform.position,
                                    PlayerTargetSelector.Instance.SelectedPoint - transform.position), 0.1f,
                                out var bodyHit, _grabRange,
                                1 << (int)LayerName.Grabbable))
                        {
                            // GetComponentInParent checks the hit object first and then its
                            // ancestors, so a hit on a child collider finds the body that owns it.
                            if (bodyHit.collider.gameObject.GetComponentInParent<Rigidbody>() != null)
                            {
                                joint.autoConfigureConnectedAnchor = false;
                                joint.connectedBody = bodyHit.collider.gameObject.GetComponentInParent<Rigidbody>();
                                joint.connectedAnchor =
                                    joint.connectedBody.transform.InverseTransformPoint(bodyHit.point);
                            }
                        }

                        _joints.Add(joint);
                        grabbable.GetGrabbed(this);
                        _stickSound.Play(transform.position);
                        Instantiate(onHitEffect, transform.position, Quaternion.identity);
                        PlayerTargetSelector.Instance.Deselect();
                        break;
                    }
                }
            }
            
            // Once the strand is at full length, the target may be much farther away and the cast
            // is a little longer. With _grabRange 0.5, range goes from 0.5 to 7 and rayRange from
            // 0.5 to 0.75.
            var range = _spawner.CurrentLength >=_spawner.MaxLength ? _grabRange + 6.5f : _grabRange;
            var rayRange = _spawner.CurrentLength >= _spawner.MaxLength ? _grabRange + 0.25f : _grabRange;
            // Walls are grabbed only on the Ground layer and only once the player has set a target.
            if (PlayerTargetSelector.Instance.HasPlayerSetTarget &&
                Vector3.Distance(transform.position, PlayerTargetSelector.Instance.SelectedPoint) < range &&
                Physics.SphereCast(
                    new Ray(transform.position,
                        PlayerTargetSelector.Instance.SelectedPoint - transform.position), 0.1f,
                    out var hit, rayRange,
                    1 << (int)LayerName.Ground))
            {
                // This is reached even in a frame where the loop above has just grabbed a body,
                // because _canGrab was tested once at the top of Update.
                GrabCollider(hit.point, hit.normal, hit.collider);
            }
        }
    }

    private void GrabCollider(Vector3 grabPoint, Vector3 grabNormal, Collider grabCollider)
    {
        PlayerTargetSelector.Instance.Deselect();
        
        _canGrab = false;
        var wallAnchor = Instantiate(_poopAnchorPrefab, grabPoint, Quaternion.identity);
        _anchor = wallAnchor;
        var joint = gameObject.AddComponent<ConfigurableJoint>();
        joint.anchor = -Vector3.up * 0.25f;
        // Turning off auto-configuration stops Unity from recomputing the connectedAnchor that is
        // set below.
        joint.autoConfigureConnectedAnchor = false;
        Instantiate(onHitEffect, transform.position, Quaternion.identity);
        
        joint.connectedBody = wallAnchor;
        // The attach point sits 0.2 out from the surface along its normal, converted into the
        // anchor's local space as connectedAnchor requires.
        joint.connectedAnchor = wallAnchor.transform.InverseTransformPoint(grabPoint + grabNormal * 0.2f);
        joint.xMotion = joint.yMotion = joint.zMotion = ConfigurableJointMotion.Locked;
        _joints.Add(joint);
        var grabbable = grabCollider.GetComponent<Grabbable>();
        if (grabbable)
        {
            _grabbedBodies.Add(grabCollider.GetComponent<Rigidbody>());
            // Placing the anchor under the Grabbable in the hierarchy means it moves with that
            // transform and is destroyed along with it.
            wallAnchor.transform.parent = grabbable.transform;
            grabbable.GetGrabbed(this);
        }

        _stickSound.Play(transform.position);
    }

    /// <summary>
    /// Grabs a Grabbable on contact only when all of these hold: the strand has more than 10
    /// segments, the player's target is within 2.5 of this tip, and the tip is more than 4 from the
    /// spawner's base body.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (_canGrab && _spawner.CurrentLength > 10 && collision.gameObject.GetComponent<Grabbable>() != null && PlayerTargetSelector.Instance.HasPlayerSetTarget &&
            Vector3.Distance(transform.position, PlayerTargetSelector.Instance.SelectedPoint) < 2.5f
            && _spawner.DistanceToGrabber > 4f)
        {
            GrabCollider(collision.contacts[0].point, collision.contacts[0].normal, collision.collider);
        }
    }
    
    private void OnCollisionStay(Collision collision)
    {
        // A near-vertical Ground layer wall (normal y under 0.3) while the target lies above lifts
        // the strand over it, strongly upward and slightly away from the wall. The spawner limits
        // this to once every 0.2 s.
        if (_canGrab && collision.gameObject.layer == (int)LayerName.Ground && PlayerTargetSelector.Instance.HasPlayerSetTarget && Mathf.Abs(collision.contacts[0].normal.y) < 0.3f)
        {
            if (PlayerTargetSelector.Instance.SelectedPoint.y > transform.position.y
                || (PlayerTargetSelector.Instance.SelectedNormal.y > 0.6f
                    && PlayerTargetSelector.Instance.SelectedPoint.y > transform.position.y - 1f))
            {
                if (_spawner.CurrentLength > 6 && _spawner.IsExtending)
                {
                    // Example: a wall normal of (1, 0, 0) gives a push of (10, 94, 0), which the
                    // spawner spreads over up to 20 segments at the tip end.
                    _spawner.TryAddForceToPoopEnd(collision.contacts[0].normal * 10 + Vector3.up * 94);
                }
            }
        }
        
        // Same contact grab as in OnCollisionEnter. Repeating it here lets a Grabbable touched
        // before the conditions hold still be grabbed once they do, while contact lasts.
        if (_canGrab && _spawner.CurrentLength > 10 && collision.gameObject.GetComponent<Grabbable>() != null && PlayerTargetSelector.Instance.HasPlayerSetTarget &&
            Vector3.Distance(transform.position, PlayerTargetSelector.Instance.SelectedPoint) < 2.5f
            && _spawner.DistanceToGrabber > 4f)
        {
            GrabCollider(collision.contacts[0].point, collision.contacts[0].normal, collision.collider);
        }
    }

    /// <summary>
    /// The spawner arms this with true when it creates the tip. Passing false disarms it without
    /// releasing anything already held.
    /// </summary>
    public void TryGrab(bool canGrab)
    {
        _canGrab = canGrab;
    }

    /// <summary>
    /// Destroys every joint and the anchor created by GrabCollider, and forgets the held bodies.
    /// </summary>
    public void StopGrab()
    {
        if (_anchor != null)
        {
            Destroy(_anchor.gameObject);
        }
        // Destroy takes effect at the end of the frame, but the lists are cleared at once, so
        // HasGrabbed reads false right after this call.
        for (var i = _joints.Count - 1; i >= 0; i--)
        {
            Destroy(_joints[i]);
        }
        _joints.Clear();
        _grabbedBodies.Clear();
    }

    public void AddForceToGrabbedBodies(Vector3 force)
    {
        foreach (var body in _grabbedBodies)
        {
            // Adds straight to velocity, so the change is the same whatever each body's mass.
            body.velocity += force;
        }
    }

    /// <summary>
    /// Returns the first held body with an EnemyGoon on itself or a parent, or null if there is
    /// none.
    /// </summary>
    public EnemyGoon GetGoon()
    {
        foreach (var goon in _grabbedBodies)
        {
            var isGoon = goon.GetComponentInParent<EnemyGoon>();
            if (isGoon != null)
            {
                return isGoon;
            }
        }

        return null;
    }
}
