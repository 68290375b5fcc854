/*
 * Drives an enemy that spots the player within range and line of sight, turns its hips and head
 * toward them, then fires rigidbody bullets at random intervals. Update holds the state: a think
 * delay before drawing, a firing delay between shots, and a 1.2 second grace period before giving
 * up once the target is lost. EnableGun and DisableGun switch the aiming components and speech
 * bubble together.
 */
using UnityEngine;
using Framework;

public class EnemyGun : MonoBehaviour {
    [SerializeField] private float _range = 6f;
    private Transform _target;
    private FaceTarget _faceTarget;
    private HoldUpright _holdUpright;
    [SerializeField] private FaceTarget _hipsFaceTarget;
    [SerializeField] private FaceTarget _headFaceTarget;
    private float _thinkDelay = 0.5f;
    private float _firingDelay = 1.4f;
    private float _lastEnabledTime;

    [SerializeField] private Rigidbody _bulletPrefab;
    [SerializeField] private Transform _gunNozzle;
    [SerializeField] private float _bulletSpeed;
    public GameObject speechBubble;
    [SerializeField] private SoundManager.EffectSoundBank _gunSound;
    private EnemyGoon _goon;

    private void Start() {
        var player = FindObjectOfType<PlayerInput>().gameObject;

        // Aims at the player's FaceSelectedTarget child rather than the player root.
        _target = player.GetComponentInChildren<FaceSelectedTarget>().transform;
        _holdUpright = GetComponent<HoldUpright>();
        _faceTarget = GetComponent<FaceTarget>();
        // Starts holstered; this also resets the think delay to 0.7 seconds.
        DisableGun();

        _goon = GetComponentInParent<EnemyGoon>();
    }

    private void DisableGun() {
        _holdUpright.enabled = false;
        _faceTarget.enabled = false;
        _headFaceTarget.enabled = false;
        speechBubble.gameObject.SetActive(false);

        _thinkDelay = 0.7f;
    }

    private void EnableGun() {
        _holdUpright.enabled = true;
        _faceTarget.enabled = true;
        _headFaceTarget.enabled = true;
        _faceTarget.target = _target;
        _hipsFaceTarget.direction = (_target.transform.position - _hipsFaceTarget.transform.position).WithY(0f).normalized;
        speechBubble.gameObject.SetActive(true);

        if (_goon != null) {
            _goon.BecomeAlert();
        }
    }

    private void EnableHips() {
        _headFaceTarget.enabled = true;
        _hipsFaceTarget.direction = _headFaceTarget.direction = (_target.transform.position - _hipsFaceTarget.transform.position).WithY(0f).normalized;
    }

    void Update() {
        var targetDirection = _target.transform.position - _hipsFaceTarget.transform.position;

        // Only counts when a 0.2 radius sphere cast finds nothing on the Ground layer between the
        // hips and the target.
        if (targetDirection.magnitude < _range &&
            !Physics.SphereCast(new Ray(_hipsFaceTarget.transform.position, _target.transform.position - _hipsFaceTarget.transform.position), 0.2f, targetDirection.magnitude, 1 << (int)LayerName.Ground)) {

            // A dot above 0.5 means the target is within 60 degrees of the hips' forward;
            // otherwise only the hips and head turn toward it.
            if (Vector3.Dot(_hipsFaceTarget.transform.forward, targetDirection.normalized) > 0.5f) {
                if (_thinkDelay > 0f) {
                    _thinkDelay -= Time.deltaTime;
                } else {
                    if (!_faceTarget.enabled) {
                        EnableGun();
                    }

                    if (_firingDelay > 0f) {
                        _firingDelay -= Time.deltaTime;
                        if (_firingDelay <= 0f) {
                            // The next shot comes 0.3 to 1.0 seconds later; a random value of 0.5
                            // gives 0.65 seconds.
                            _firingDelay = 0.3f + Random.value * 0.7f;
                            FireGun();
                        }
                    }
                }
            } else {
                EnableHips();
            }
            // Refreshed every frame the target is in sight, so the grace timer below counts from
            // the last sighting.
            _lastEnabledTime = Time.time;
        } else {
            // After 1.2 seconds without sight the gun is put away and both delays restart, so the
            // next sighting waits 0.7 then 1.4 seconds before the first shot.
            if (Time.time > _lastEnabledTime + 1.2f) {
                DisableGun();
                _thinkDelay = 0.7f;
                _firingDelay = 1.4f;
            }
        }
    }

    public void Deactivate() {
        DisableGun();
        _thinkDelay = 0.7f;
        enabled = false;
    }

    public void FireGun() {
        var bullet = Instantiate(_bulletPrefab, _gunNozzle.position, Quaternion.FromToRotation(_gunNozzle.position, _gunNozzle.position + _gunNozzle.forward));
        bullet.velocity = _gunNozzle.forward * _bulletSpeed;
        bullet.transform.forward = _gunNozzle.forward;

        // Keeps the new bullet from colliding with this enemy's own colliders.
        IgnoreColliderGroups.IgnoreColliders(bullet.GetComponentsInChildren<Collider>(), GetComponentsInChildren<Collider>(), true);
        // Recoil: an impulse of 2 opposite the nozzle's direction on this enemy's rigidbody.
        GetComponent<Rigidbody>().AddForce(_gunNozzle.forward * -2f, ForceMode.Impulse);
        _gunSound.Play(transform.position);
    }
}
