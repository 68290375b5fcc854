/*
 * Grows and shrinks a chain of jointed PoopSegment objects hanging from the _butthole body. Extend
 * first spawns the tip segment carrying a PoopGrabber, then adds one segment every _spawnTime at
 * the base and re-links the previous base segment to the new one. Index 0 is therefore always the
 * tip and the last index sits next to the body. Retract removes segments from the base, finishes
 * with a knock-out on any held enemy and notifies listeners. Pinch cuts the chain loose instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PoopSpawner : MonoBehaviour
{
    [SerializeField] private PoopSegment _poopGrabberSegmentPrefab;
    [SerializeField] private PoopSegment _poopSegmentPrefab;

    [SerializeField] private int _length = 30;
    [SerializeField] private float _spawnTime = 0.025f;
    [SerializeField] private float _deSpawnTime = 0.05f;

    [SerializeField] private Rigidbody _butthole;
    [SerializeField] private Transform _buttholeDummy;

    [SerializeField] private List<Rigidbody> _toIgnore;
    
    [SerializeField] private Collider[] _collidersToIgnoreCollisions;
    public List<PoopSegment> _currentSegments = new List<PoopSegment>();

    public List<Rigidbody> ToIgnore => _toIgnore;

    private float _lastExtraForceTime;

    public bool HasGrabbed
    {
        get
        {
            if (_currentGrabber == null)
            {
                return false;
            }
            
            return _currentGrabber.HasGrabbed;
        }
    }

    public int MaxLength => _length;
    public int CurrentLength => _currentSegments.Count;
    
    public bool HasRoomToGrow => _currentSegments.Count < _length;

    /// <summary>
    /// Straight-line distance from the base body to the tip, or 0 when there is no tip.
    /// </summary>
    public float DistanceToGrabber
    {
        get
        {
            if (_currentGrabber == null)
            {
                return 0;
            }
            
            return Vector3.Distance(_butthole.transform.position, _currentGrabber.transform.position);
        }
    }


    [SerializeField] private float _targettingForce = 20f;
    private List<IPoopRetractListener> _retractListeners = new List<IPoopRetractListener>();

    public bool IsRetracting => _retractRoutine != null;
    public bool IsExtending => _extendRoutine != null;
    /// <summary>
    /// True when the tip holds something, there are more than 2 segments and the tip is more than
    /// 0.3 above the base segment.
    /// </summary>
    public bool AttachedAbove => _currentGrabber != null && _currentGrabber.HasGrabbed && _currentSegments.Count > 2 && _currentGrabber.transform.position.y > _currentSegments[_currentSegments.Count - 1].transform.position.y + 0.3f;
    public float MaxDistance => _currentSegments.Count * SEGMENT_LENGTH;

    public void RegisterRetractionListener(IPoopRetractListener listener)
    {
        _retractListeners.Add(listener);
    }
    
    /// <summary>
    /// The two overloads make point targeting and body targeting exclusive. FixedUpdate reads
    /// whichever flag is set.
    /// </summary>
    public void SetPoopTarget(Vector3 targetPoint)
    {
        _targettingPoint = true;
        _targettingBody = false;
        _targetPoint = targetPoint;
    }

    public void SetPoopTarget(Rigidbody targetBody)
    {
        _targettingPoint = false;
        _targettingBody = true;
        _targetBody = targetBody;
    }

    public void ClearTarget()
    {
        _targettingPoint = false;
        _targettingBody = false;
    }

    /// <summary>
    /// Always stops both routines first. Extend(false) therefore halts growth and retraction alike,
    /// and Extend(true) restarts growth while keeping the existing segments.
    /// </summary>
    public void Extend(bool flag)
    {
        if (_extendRoutine != null)
        {
            StopCoroutine(_extendRoutine);
            _extendRoutine = null;
        }
        
        if (_retractRoutine != null)
        {
            StopCoroutine(_retractRoutine);
            _retractRoutine = null;
        }
        
        if (flag)
        {
            _extendRoutine = StartCoroutine(ExtendRoutine());
        }
    }

    private Coroutine _extendRoutine, _retractRoutine, _moveRoutine;
    
    private IEnumerator ExtendRoutine()
    {
        // An empty chain starts with the tip. It is jointed to the base body, given a random fully
        // saturated, full-brightness colour that later segments share, and its grabber is armed.
        if (_currentSegments.Count == 0)
        {
            var newSegment = Instantiate(_poopGrabberSegmentPrefab, _butthole.position, _butthole.rotation);
            newSegment.Joint.connectedBody = _butthole;
            newSegment.Joint.autoConfigureConnectedAnchor = false;
            // This point is 0.41 below the base body's origin, in that body's local space. Each
            // new base segment attaches here.
            newSegment.Joint.connectedAnchor = new Vector3(0, -0.41f, 0);
            _currentSegments.Add(newSegment);
            _currentColour = UnityEngine.Random.ColorHSV(0f, 1f, 1f, 1f, 1f, 1f);
            newSegment.Initialize(_currentColour);
            _currentGrabber = newSegment.GetComponent<PoopGrabber>();
            _currentGrabber.Initialize(this);
            _currentGrabber.TryGrab(true);
            IgnoreColliderGroups.IgnoreColliders(_currentGrabber.GetComponentsInChildren<Collider>(), _collidersToIgnoreCollisions, true);
        }
        
        yield return new WaitForSeconds(_spawnTime);

        // Stops at _length segments: 30 × 0.025 s gives a full strand in about 0.75 s. Also ends
        // if the list has been emptied.
        while (_currentSegments.Count < _length && _currentSegments.Count > 0)
        {
            var newSegment = Instantiate(_poopSegmentPrefab, _butthole.position, _butthole.rotation);
            newSegment.Joint.connectedBody = _butthole;
            newSegment.Joint.autoConfigureConnectedAnchor = false;
            newSegment.Joint.connectedAnchor = new Vector3(0, -0.41f, 0);
            LimitJointRotations(newSegment.Joint, true);

            newSegment.Initialize(_currentColour);

            // The former base segment now hangs from the new one, 0.21 below its origin, which
            // keeps the tip at index 0.
            _currentSegments[_currentSegments.Count - 1].Joint.connectedBody = newSegment.Rigidbody;
            _currentSegments[_currentSegments.Count - 1].Joint.connectedAnchor = new Vector3(0, -0.21f, 0);

            _currentSegments.Add(newSegment);
            
            // IgnoreColliderGroups is called with true for each new segment and with false for the
            // segment now third from the base. Only the two segments nearest the body keep the
            // true setting against _collidersToIgnoreCollisions.
            IgnoreColliderGroups.IgnoreColliders(newSegment.GetComponentsInChildren<Collider>(), _collidersToIgnoreCollisions, true);
            
            if(_currentSegments.Count > 2)
                IgnoreColliderGroups.IgnoreColliders(_currentSegments[_currentSegments.Count-3].GetComponentsInChildren<Collider>(), _collidersToIgnoreCollisions, false);
            
            Instantiate(_splurtEffect, _buttholeDummy.position, _buttholeDummy.rotation).transform.SetParent(_butthole.transform);
            

            yield return new WaitForSeconds(_spawnTime);
        }
    }

    /// <summary>
    /// Does nothing on an empty chain. Otherwise it clears the target and restarts retraction, or
    /// with false just stops it.
    /// </summary>
    public void Retract(bool flag)
    {
        if (_currentSegments.Count == 0)
        {
            return;
        }
        
        ClearTarget();
        
        if (_retractRoutine != null)
        {
            StopCoroutine(_retractRoutine);
            _retractRoutine = null;
        }
        
        if (flag)
        {
            _retractRoutine = StartCoroutine(RetractRoutine());
        }
    }

    public void LimitJointRotations(ConfigurableJoint joint, bool limited)
    {
        if (limited)
        {
            joint.angularXMotion = joint.angularYMotion = joint.angularZMotion = ConfigurableJointMotion.Limited;
        }
        else
        {
            joint.angularXMotion = joint.angularYMotion = joint.angularZMotion = ConfigurableJointMotion.Free;
        }
    }

    [SerializeField] private ParticleSystem _splurtEffect;

    private Color _currentColour;

    private IEnumerator RetractRoutine()
    {
        // Grows by one per removed segment, so a 30-segment strand reaches 30 on the last segment
        // and kicks harder than a short one.
        float fartPower = 0f;
        while (_currentSegments.Count > 0)
        {
            fartPower++;
            var isLastSegment = _currentSegments.Count == 1;
            float lerp = 0;
            // Segments go twice as fast once fewer than 10 remain: 0.05 s becomes 0.025 s.
            var segmentTime = _currentSegments.Count < 10 ? _deSpawnTime / 2f : _deSpawnTime;
            while (lerp < segmentTime)
            {
                // Each frame, the base segment's anchor moves part of the way from its current
                // value toward the next segment's anchor before the segment is removed.
                _currentSegments[_currentSegments.Count - 1].Joint.connectedAnchor = Vector3.Lerp(
                    _currentSegments[_currentSegments.Count - 1].Joint.connectedAnchor,
                    isLastSegment
                        ? -this.transform.up * 0.25f
                        : _currentSegments[_currentSegments.Count - 2].Joint.connectedAnchor,
                    lerp / segmentTime);
                lerp += Time.deltaTime;
                yield return null;
            }

            if (!isLastSegment)
            {
                // The next segment becomes the base. It is rejoined to the body at the same 0.41
                // offset used by ExtendRoutine, and its rotation is freed.
                _currentSegments[_currentSegments.Count - 2].Joint.connectedBody = _butthole;
                _currentSegments[_currentSegments.Count - 2].Joint.connectedAnchor = -Vector3.up * 0.41f;
                LimitJointRotations(_currentSegments[_currentSegments.Count - 2].Joint, false);
            }

            Instantiate(_splurtEffect, _buttholeDummy.position, _buttholeDummy.rotation).transform.SetParent(_butthole.transform);
            
            if (_currentSegments.Count == 1)
            {
                Debug.Log("Last segment");
                // Only when the tip holds something does the final segment knock out a held
                // EnemyGoon, push held bodies along -forward at 40 and release the grab.
                if (_currentGrabber.HasGrabbed)
                {
                    var goon = _currentGrabber.GetGoon();
                    if (goon != null)
                    {
                        // With fartPower 30, the knock-out vector is 30 back along this
                        // transform's forward plus 30 up.
                        goon.KnockOut(transform.forward * -fartPower + Vector3.up * fartPower);
                        
                        print("KICK FART POWER");
                        
                        Instantiate(hitEffect, goon.HipsBody.transform.position, Quaternion.identity);
                        hitEffectSound.Play(goon.HipsBody.transform.position);
                        hugeFartSound.Play(goon.HipsBody.transform.position);
                    }
                    _currentGrabber.AddForceToGrabbedBodies(transform.forward * -40f);
                    _currentGrabber.StopGrab();
                }
            }

            if (isLastSegment)
            {
                foreach (var listener in _retractListeners)
                {
                    // Listeners receive the tip segment before it is destroyed below.
                    listener.FinishedRetracting(this, _currentSegments[_currentSegments.Count - 1]);
                }
            }

            Destroy(_currentSegments[_currentSegments.Count-1].gameObject);
            _currentSegments.RemoveAt(_currentSegments.Count - 1);
            
            // Re-applies the true setting to the segment now second from the base, matching the
            // two-segment rule kept while extending.
            if(_currentSegments.Count > 2)
                IgnoreColliderGroups.IgnoreColliders(_currentSegments[_currentSegments.Count-2].GetComponentsInChildren<Collider>(), _collidersToIgnoreCollisions, true);
        }

        // Clearing _extendRoutine too makes IsExtending read false after a full retraction.
        _extendRoutine = null;
        _retractRoutine = null;
    }

    /// <summary>
    /// Cuts the strand loose: stops both routines, forgets the grabber and destroys the base
    /// segment's joint to the body. The list is emptied without destroying the segments, so the old
    /// chain stays in the scene and the next Extend starts a new one.
    /// </summary>
    public void Pinch()
    {
        if (_extendRoutine != null)
        {
            StopCoroutine(_extendRoutine);
            _extendRoutine = null;
        }
        
        if (_retractRoutine != null)
        {
            StopCoroutine(_retractRoutine);
            _retractRoutine = null;
        }

        _currentGrabber = null;
        
        if (_currentSegments.Count > 0)
        {
            Destroy(_currentSegments[_currentSegments.Count-1].Joint);
        }
        
        _currentSegments.Clear();
    }

    public ParticleSystem hitEffect;

    public SoundManager.EffectSoundBank hitEffectSound;

    public SoundManager.EffectSoundBank hugeFartSound;

    private bool _targettingPoint;
    private Vector3 _targetPoint;

    private bool _targettingBody;
    private Rigidbody _targetBody;
    private void FixedUpdate()
    {
        if (_targettingBody || _targettingPoint)
        {
            // Pulls only while the tip is free, at least 2 segments exist, growth is running and
            // the strand is not yet full.
            if (_currentGrabber != null && !_currentGrabber.HasGrabbed && _currentSegments.Count > 1 && IsExtending && CurrentLength < MaxLength)
            {
                var direction = ((_targettingPoint ? _targetPoint : _targetBody.transform.position) - _currentGrabber.transform.position).normalized;
                for (int i = 0; i < Mathf.Min(20, _currentSegments.Count - 2); i++)
                {
                    // Force falls off from the tip. With 12 segments, n is 10 and the scale is
                    // 0.5, so at the default 20 segment 0 gets 10 and segment 9 gets 5.5.
                    var power = _targettingForce * (Mathf.Min(20, _currentSegments.Count-2) / 20f) * (20 - i)  / 20.0f;
                    // Applied 0.1 below each segment's origin in its local space, scaled by
                    // Time.deltaTime.
                    _currentSegments[i].Rigidbody.AddForceAtPosition(power * direction * Time.deltaTime, _currentSegments[i].transform.TransformPoint(Vector3.down * 0.1f));
                }
            }
        }
    }

    /// <summary>
    /// Moves a segment's body along direction for 2 seconds at full-strand growth speed. With 30
    /// segments, 18 / 0.75 s gives 24 per second.
    /// </summary>
    private IEnumerator MoveEnd(PoopSegment segment, Vector3 direction)
    {
        float lerp = 0f;
        while (lerp < 2f)
        {
            var fullExtendTime = _spawnTime * _length;
            var extendSpeed = MaxDistance / fullExtendTime;
            segment.Rigidbody.position += direction * extendSpeed * Time.deltaTime;
            lerp += Time.deltaTime;
            yield return null;
        }
        yield return null;
    }

    private void Update()
    {
    }
    private const float SEGMENT_LENGTH = 0.6f;
    public void TryAddForceToPoopEnd(Vector3 force)
    {
        // Calls closer than 0.2 s to the last accepted one are dropped.
        if (Time.time - _lastExtraForceTime > 0.2f)
        {
            for (var i = 0; i < Mathf.Min(20, _currentSegments.Count); i++)
            {
                // Segment 0 at the tip gets 1.05 times the force, and segment 19 gets 0.1.
                var forceMultiplier = (21 - i) / 20f;
                AddForceForTime.AddForce(_currentSegments[i].gameObject, force * forceMultiplier, 0.2f, true);
            }

            _lastExtraForceTime = Time.time;
        }
    }

    /// <summary>
    /// Tip grabber of the current strand. It is null before the first extension and after Pinch.
    /// </summary>
    private PoopGrabber _currentGrabber;
}
