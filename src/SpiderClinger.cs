/*
 * Each limb pulls itself toward the ground point reported by HipsBody until a collision with the
 * Ground layer adds a springy ConfigurableJoint. The joint's break force is lowered while the
 * PoopSpawner retracts and raised back afterwards, and disabling the limb removes the joint, which
 * is how PlayerCling releases its grip.
 */
using UnityEngine;

/// <summary>
/// One sticky limb: reaches toward nearby ground and sticks on contact with the Ground layer.
/// </summary>
public class SpiderClinger : MonoBehaviour {

    private ConfigurableJoint _joint;
    private Rigidbody _rigidbody;

    [SerializeField] private float _reachForce = 60f;
    [SerializeField] private Vector3 _forwardDirection = Vector3.right;
    [SerializeField] private HipsBody _hipsBody;
    [SerializeField] private PoopSpawner _poopSpawner;
    [SerializeField] private SoundManager.EffectSoundBank _stickSound;

    public bool HasAttached {
        get {
            // A broken or destroyed joint compares equal to null, so the limb can stick again.
            return _joint != null;
        }
    }

    private void Awake() {
        _rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate() {
        if (_joint != null) {
            // A fresh joint has infinite break force: it is weakened while a retraction runs and
            // strengthened again once none does.
            if (_joint.breakForce > 10_000f && _poopSpawner.IsRetracting) {
                WeakenJoint();
            } else if (_joint.breakForce <= 10_000f && !_poopSpawner.IsRetracting) {
                StrengthenJoint();
            }
        }
        
        if (enabled && _joint == null && _hipsBody.HasGroundNearby) {
            // Force is applied at the point _forwardDirection in local space, so the limb both
            // moves and turns toward the ground.
            var direction = (Vector3)_hipsBody.GroundPoint - transform.position;
            _rigidbody.AddForceAtPosition(direction.normalized * _reachForce * Time.deltaTime, transform.TransformPoint(_forwardDirection), ForceMode.Acceleration);
        }
    }

    void OnCollisionEnter(Collision collision) {
        // Collision callbacks also reach disabled components, so enabled is checked here.
        if (enabled && _joint == null) {
            if (collision.gameObject.layer == (int)LayerName.Ground) {
                
                _joint = gameObject.AddComponent<ConfigurableJoint>();
                // Position is held within 0.2 units of the anchor while rotation stays free;
                // spring drives of 8000 pull it toward the anchor.
                _joint.xMotion = _joint.yMotion = _joint.zMotion = ConfigurableJointMotion.Limited;
                _joint.angularXMotion = _joint.angularYMotion = _joint.angularZMotion = ConfigurableJointMotion.Free;
                var limit = _joint.linearLimit;
                limit.limit = 0.2f;
                _joint.linearLimit = limit;

                var drive = _joint.xDrive;
                drive.positionSpring = 8000f;
                drive.positionDamper = 50f;
                drive.maximumForce = 3000f;
                _joint.xDrive = _joint.yDrive = _joint.zDrive = drive;

                // A static collider has no rigidbody, so the joint pins to the contact point in
                // world space; otherwise it joins the other body at the contact point.
                if (collision.rigidbody == null) {
                    _joint.autoConfigureConnectedAnchor = false;
                    _joint.connectedAnchor = collision.contacts[0].point;
                } else {
                    _joint.connectedBody = collision.rigidbody;
                    _joint.anchor = transform.InverseTransformPoint(collision.contacts[0].point);
                }
                
                _stickSound.Play(transform.position);
            }
        }
    }

    private void WeakenJoint() {
        _joint.breakForce = 3_000f;
    }
    private void StrengthenJoint() {
        _joint.breakForce = Mathf.Infinity;
    }

    private void OnDisable() {
        if (_joint != null) {
            Destroy(_joint);
        }
    }

    private void OnJointBreak(float breakForce) {
        Debug.Log("Joint Breaking " + breakForce);
    }

    /// <summary>
    /// Pushes the front up at 0.7 and the back down at 0.6 of _reachForce, so the limb tips up with
    /// a small net lift: at 60, that is 42 up and 36 down, scaled by deltaTime.
    /// </summary>
    public void AddReachUpwardsForce() {
        _rigidbody.AddForceAtPosition(Vector3.up * _reachForce * 0.7f * Time.deltaTime, transform.TransformPoint(_forwardDirection), ForceMode.Acceleration);
        _rigidbody.AddForceAtPosition(Vector3.down * _reachForce * 0.6f * Time.deltaTime, transform.TransformPoint(-_forwardDirection), ForceMode.Acceleration);
    }
}
