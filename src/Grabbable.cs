/*
 * Propagates grab and release events to every IGrabbable on this object, then up the chain of
 * serialized parent Grabbables, so grabbing a child part also marks each ancestor as grabbed.
 */
using UnityEngine;

public class Grabbable : MonoBehaviour {
    private Rigidbody _rigidbody;
    private IGrabbable[] _grabbables;
    [SerializeField] private Grabbable _parent;
    private bool _isGrabbed;

    public Rigidbody Rigidbody => _rigidbody;

    public bool IsGrabbed => _isGrabbed;

    private void Awake() {
        _rigidbody = GetComponent<Rigidbody>();
        // Found once here; listeners added later are not notified.
        _grabbables = GetComponents<IGrabbable>();
    }

    public void GetGrabbed(PoopGrabber grabber) {
        _isGrabbed = true;

        foreach (var g in _grabbables) {
            g.GetGrabbed(grabber);
        }

        if (_parent) {
            _parent.GetGrabbed(grabber);
        }
    }

    public void ReleaseGrab(PoopGrabber grabber) {
        _isGrabbed = false;

        foreach (var g in _grabbables) {
            g.ReleaseGrab(grabber);
        }

        if (_parent) {
            _parent.ReleaseGrab(grabber);
        }
    }
}
