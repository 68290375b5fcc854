/*
 * Controls whether the player's limbs stick to surfaces and briefly pins the hips after a
 * retraction. ClingingOn enables or disables the SpiderClinger limbs on each change, Update turns
 * the hips while any limb holds, and FixedUpdate pulls free limbs upward. FinishedRetracting,
 * called by the PoopSpawner it registers with in Start, adds a timed spring joint from the hips to
 * the last segment; TakeDamage can force clinging off.
 */
using UnityEngine;
using Framework;

public class PlayerCling : MonoBehaviour, IPoopRetractListener {

    private bool _clingingOn;
    public bool ClingingOn {
        get {
            return _clingingOn;
        } set {
            // Turning on is refused for 0.4 seconds after a hit; turning off is always allowed.
            if (value && Time.time - _lastDamageTaken < 0.4f) {
                return;
            }

            if (!_clingingOn && value) {
                StartClinging();
            }
            if (_clingingOn && !value) {
                StopClinging();
            }

            _clingingOn = value;
        }
    }
    public SpiderClinger[] _clingingLimbs;

    [SerializeField] 
    private FaceTarget _hipsFacing;
    private int _damageTakenCount;
    private float _lastDamageTaken;
    [SerializeField] 
    private Rigidbody _hipsBody;
    private float _hipsClingTime;
    private ConfigurableJoint _hipsClingingJoint;
    private Rigidbody _hipsClingingFrozenBody;
    private PoopSpawner _poopSpawner;
    // Start is called before the first frame update
    void Start() {
        StopClinging();
        _poopSpawner = GetComponentInChildren<PoopSpawner>();
        _poopSpawner.RegisterRetractionListener(this);
    }

    public void StartClinging() {
        foreach (var cli in _clingingLimbs) {
            cli.enabled = true;
        }
    }
    public void StopClinging() {
        foreach (var cli in _clingingLimbs) {
            cli.enabled = false;
        }
        
        TryDestroyHipsClingingJoint();
    }

    private void TryDestroyHipsClingingJoint() {
        // Also restores any body frozen for the joint and zeroes the timer so Update won't call
        // this again.
        _hipsClingTime = 0f;
        if (_hipsClingingFrozenBody != null) {
            _hipsClingingFrozenBody.isKinematic = false;
            _hipsClingingFrozenBody = null;
        }
        if (_hipsClingingJoint != null) {
            Destroy(_hipsClingingJoint);
        }

        _hipsClingingJoint = null;
    }

    
    void Update() {

        bool anyClingingLimbHasAttached = false;
        foreach (var cli in _clingingLimbs) {
            if (cli.HasAttached) {
                anyClingingLimbHasAttached = true;
            }
        }

        if (anyClingingLimbHasAttached) {
            _hipsFacing.enabled = true;
            _hipsFacing.direction = -PlayerTargetSelector.Instance.SelectedNormal;
        } else {
            _hipsFacing.enabled = false;
        }


        // Counts down the hips joint lifetime set in FinishedRetracting and removes the joint when
        // it ends.
        if (_hipsClingTime > 0f) {
            _hipsClingTime -= Time.deltaTime;
            if (_hipsClingTime <= 0) {
                TryDestroyHipsClingingJoint();
            }
        }
    }

    public void TakeDamage() {
        
        // A second hit within 3 seconds of the previous one drops the hold: hits at 10.0 and 12.0
        // release it, hits at 10.0 and 14.0 don't.
        if (Time.time - _lastDamageTaken < 3f) {
            _damageTakenCount += 1;
            if (_damageTakenCount > 0) {
                StopClinging();
                _clingingOn = false;
                _damageTakenCount = 0;
            }
        }
        _lastDamageTaken = Time.time;
    }

    private void FixedUpdate() {
        // Free limbs are pulled upward only while clinging, with more than 3 segments out and the
        // chain attached above.
        if (_clingingOn && _poopSpawner.CurrentLength > 3 && _poopSpawner.AttachedAbove) {
            foreach (var cli in _clingingLimbs) {
                if (!cli.HasAttached) {
                    cli.AddReachUpwardsForce();
                }
            }
        }
    }

    
    public void FinishedRetracting(PoopSpawner poopSpawner, PoopSegment finalPoopSegment) {
        
        if (_clingingOn) {
            // Any earlier hips joint is removed first, so at most one exists at a time.
            TryDestroyHipsClingingJoint();
            var dir = finalPoopSegment.transform.position - _hipsBody.transform.position;
            _hipsClingTime = 0.45f;
            _hipsClingingJoint = _hipsBody.gameObject.AddComponent<ConfigurableJoint>();

            PoopGrabber pg = finalPoopSegment.GetComponent<PoopGrabber>();
            Debug.Log("Connect to ?? " + (pg != null));
            // If the grabber's anchor has a parent with a Rigidbody above it, the hips join that
            // body for 2.45 seconds with a softer spring; otherwise they join a fixed world point
            // for 0.45 seconds with a stiffer one.
            if (pg != null && pg.Anchor != null && pg.Anchor.transform.parent != null && pg.Anchor.transform.parent.GetComponentInParent<Rigidbody>() != null) {
                _hipsClingTime = 2.45f;
                // The joint anchor sits 0.45 units from the hips' centre toward the final segment,
                // converted into hips-local space.
                _hipsClingingJoint.anchor = _hipsBody.transform.InverseTransformPoint(_hipsBody.transform.position + dir.normalized * 0.45f);

                _hipsClingingJoint.connectedBody = pg.Anchor.transform.parent.GetComponentInParent<Rigidbody>();
                _hipsClingingJoint.autoConfigureConnectedAnchor = false;

                // The connected anchor is the final segment's position in the connected body's
                // local space, set by hand because autoConfigure is off.
                _hipsClingingJoint.connectedAnchor = _hipsClingingJoint.connectedBody.transform.InverseTransformPoint(finalPoopSegment.transform.position);
                Debug.Log("Connect to flying bird " + _hipsClingingJoint.connectedBody.name);

                var drive = _hipsClingingJoint.xDrive;
                drive.positionSpring = 2000f;
                drive.positionDamper = 20f;
                drive.maximumForce = 2000f;

                _hipsClingingJoint.xDrive = _hipsClingingJoint.yDrive = _hipsClingingJoint.zDrive = drive;

                // A moving body is made kinematic while joined, so the hips pull against a fixed
                // point; TryDestroyHipsClingingJoint makes it non-kinematic again.
                if (!_hipsClingingJoint.connectedBody.isKinematic) {
                    _hipsClingingFrozenBody = _hipsClingingJoint.connectedBody;
                    _hipsClingingFrozenBody.isKinematic = true;
                    Debug.Log("set kinematic " + _hipsClingingFrozenBody.name + "  _hipsClingingJoint.connectedAnchor " + _hipsClingingJoint.connectedAnchor + " _hipsClingingJoint.anchor  " + _hipsClingingJoint.anchor);
                }
            } else {
                _hipsClingingJoint.anchor = _hipsBody.transform.InverseTransformPoint(_hipsBody.transform.position + dir.normalized * 0.35f);
                Debug.Log("Connect to ground ");

                _hipsClingingJoint.autoConfigureConnectedAnchor = false;
                // With no connected body, the connected anchor is a world-space point.
                _hipsClingingJoint.connectedAnchor = finalPoopSegment.transform.position;
                var drive = _hipsClingingJoint.xDrive;
                drive.positionSpring = 5000f;
                drive.positionDamper = 20f;
                drive.maximumForce = 5000f;

                _hipsClingingJoint.xDrive = _hipsClingingJoint.yDrive = _hipsClingingJoint.zDrive = drive;
            }
        }
    }
}
