/*
 * Drives a ragdoll character that extends, retracts and pinches a poop chain through a
 * PoopSpawner. In LateUpdate, Pooper reads the edge flags of its PooperInput to start or stop the
 * spawner, set the loop sound and toggle the eyes. In FixedUpdate it reads the held flags to push
 * the hips along their up axis and, while the spawner has grabbed, to swing the body. Registering
 * as a retraction listener lets the spawner damp the hips when a retract finishes.
 */
using UnityEngine;
using Framework;

/// <summary>
/// Plain flag holder; the writer overwrites its fields each frame and Pooper only reads them.
/// </summary>
public class PooperInput
{
    public bool wishPoop;
    public bool wishPoopUp;
    public bool wishPoopDown;

    public bool wishSuckPoop;
    public bool wishSuckPoopUp;
    public bool wishSuckPoopDown;

    public bool wishPinchPoopDown;

    public bool left;
    public bool right;
    public bool forward;
    public bool back;

    public bool wishFart;

}

public class Pooper : MonoBehaviour, IPoopRetractListener
{
    public PooperInput PooperInput { get { return _input; } }

    public Rigidbody Hips { get { return _hipsBody; } }
    public Rigidbody Head { get { return _headBody; } }

    public Vector3 SwingingDirection { get { return _currentSwingingDirection; } }

    /// <summary>
    /// One instance per Pooper, exposed by reference through PooperInput so writers change it in
    /// place.
    /// </summary>
    private PooperInput _input = new PooperInput();

    [SerializeField]
    private Rigidbody _hipsBody;
    [SerializeField]
    private Rigidbody[] _armsBodies;
    [SerializeField]
    private Rigidbody[] _legsBodies;
    [SerializeField]
    private Transform[] _eyes;

    [SerializeField]
    private Rigidbody _headBody;
    [SerializeField]
    private PoopSpawner _poopSpawner;

    [SerializeField]
    private float _poopForce = 10f;
    /// <summary>
    /// Filled in Awake from every CharacterArmSpin under this object.
    /// </summary>
    private CharacterArmSpin[] _flailingArms;

    [SerializeField]
    private float _swingForce = 10f;

    [SerializeField]
    private AudioSource _pooperAudio;

    [SerializeField]
    private AudioClip _poopExtend;

    [SerializeField]
    private AudioClip _poopRetract;
    
    [SerializeField]
    private SoundManager.EffectSoundBank _poopPinchSound;
    private float _pinchDelay;

    private Vector3 _currentSwingingDirection;

    private void Awake()
    {
        // _poopSpawner must be assigned; registering here links FinishedRetracting before any
        // input runs.
        _poopSpawner.RegisterRetractionListener(this);
        _flailingArms = GetComponentsInChildren<CharacterArmSpin>();
    }

    private void LateUpdate()
    {
        RunPoop();
    }

    private void FixedUpdate()
    {
        if (_input.wishPoop)
        {
            // A held extend pushes the hips along their up axis; a held suck, below, pushes the
            // opposite way at 0.8 of the strength.
            _hipsBody.AddForce(_hipsBody.transform.up * _poopForce * Time.deltaTime, ForceMode.Impulse);
        }

        if (_input.wishSuckPoop)
        {
            _hipsBody.AddForce(_hipsBody.transform.up * -_poopForce * 0.8f * Time.deltaTime, ForceMode.Impulse);
        }

        RunSwinging();
    }

    /// <summary>
    /// Runs in LateUpdate, after the Update-time input write, so the one-frame edge flags are seen
    /// on the frame they are set.
    /// </summary>
    private void RunPoop()
    {
        if (_input.wishPoopDown)
        {
            // With no room left, the press still stops the audio and calls Extend(false), so
            // nothing grows.
            if (_poopSpawner.HasRoomToGrow)
            {
                _pooperAudio.volume = 0.8f;
                PlayPooperAudio(_poopExtend);
                _poopSpawner.Extend(true);

                // The new poop is aimed only when the player has set a target; otherwise Extend
                // runs without one.
                if(PlayerTargetSelector.Instance.HasPlayerSetTarget)
                {
                    _poopSpawner.SetPoopTarget(PlayerTargetSelector.Instance.SelectedPoint);
                }
            }
            else
            {
                _pooperAudio.Stop();
                _poopSpawner.Extend(false);
            }

            // The eyes turn on with any extend or retract press and off on either release.
            foreach (Transform eye in _eyes)
            {
                eye.gameObject.SetActive(true);
            }
        }
        if (_input.wishPoopUp)
        {
            _pooperAudio.Stop();
            _poopSpawner.Extend(false);
            foreach (Transform eye in _eyes)
            {
                eye.gameObject.SetActive(false);
            }
        }

        if (_input.wishSuckPoopDown)
        {
            // At CurrentLength 0, the audio stops and Retract(false) is called, so nothing is
            // pulled in.
            if (_poopSpawner.CurrentLength > 0)
            {
                PlayPooperAudio(_poopRetract);
                _poopSpawner.Retract(true);
            }
            else
            {
                _pooperAudio.Stop();
                _poopSpawner.Retract(false);
            }

            foreach (Transform eye in _eyes)
            {
                eye.gameObject.SetActive(true);
            }
        }
        if (_input.wishSuckPoopUp)
        {
            _pooperAudio.Stop();
            _poopSpawner.Retract(false);
            foreach (Transform eye in _eyes)
            {
                eye.gameObject.SetActive(false);
            }
        }

        // A pinch needs more than one segment, checked on every frame both buttons are held.
        if(_input.wishPinchPoopDown && _poopSpawner.CurrentLength > 1)
        {
            Debug.Log("wishPinchPoopDown");

            if (_poopSpawner.CurrentLength > 1)
            {
                // Arms spin only if the hips move faster than 1 and a 0.4-radius cast 4 units down
                // hits nothing on the Ground layer.
                if (_hipsBody.velocity.magnitude > 1
                    && !Physics.SphereCast(new Ray(_hipsBody.transform.position, Vector3.down), 0.4f, 4f, 1 << (int)LayerName.Ground))
                {
                    foreach(CharacterArmSpin arm in _flailingArms)
                    {
                        arm.Spin(1f);
                    }
                }
            }

            // The loop sound is stopped before the spawner cuts the chain.
            SoundManager.EffectSoundBankExtenstions.Play(_poopPinchSound);
            _pooperAudio.Stop();
            _poopSpawner.Pinch();
        }

        if(_pooperAudio.isPlaying)
        {
            if(_poopSpawner.IsRetracting)
            {
                _pooperAudio.volume = 0.22f;
                // Pitch rises as the poop shortens. With MaxLength 10 and CurrentLength 4 it is 1
                // + 6/10 = 1.6, and it reaches 2 at length 0, where the sound stops.
                _pooperAudio.pitch = 1f + (_poopSpawner.MaxLength - _poopSpawner.CurrentLength) / (float)_poopSpawner.MaxLength;
                if(_poopSpawner.CurrentLength <= 0)
                {
                    _pooperAudio.Stop();
                }
            }
            else if(_poopSpawner.IsExtending)
            {
                _pooperAudio.volume = 0.8f;
                // Pitch stays 1 through the first half of MaxLength and then climbs to 1.8 at full
                // length. With MaxLength 10 and CurrentLength 8: (8 - 5) / 5 = 0.6, giving 1.48.
                _pooperAudio.pitch = 1f + Mathf.Clamp01((_poopSpawner.CurrentLength - _poopSpawner.MaxLength * 0.5f) / (_poopSpawner.MaxLength * 0.5f)) * 0.8f;
                if(_poopSpawner.CurrentLength >= _poopSpawner.MaxLength)
                {
                    _pooperAudio.Stop();
                }
            }
            else
            {
                // Sound still playing while the spawner neither extends nor retracts is stopped
                // here.
                _pooperAudio.Stop();
            }
        }
    }

    private void RunSwinging()
    {
        // Directions add up within one step, so left plus forward swings diagonally.
        if (_poopSpawner.HasGrabbed)
        {
            if(_input.left)
                AddSwingForces(Vector3.left);

            if(_input.right)
                AddSwingForces(Vector3.right);

            if(_input.forward)
                AddSwingForces(Vector3.forward);

            if(_input.back)
                AddSwingForces(Vector3.back);
        }

    }

    /// <summary>
    /// Each call damps hip velocity and spin by 2 * deltaTime (4% at a 0.02 s step). Holding two
    /// keys therefore damps twice per step.
    /// </summary>
    private void AddSwingForces(Vector3 direction)
    {
        // Slow things down nicely.
        _hipsBody.velocity       = _hipsBody.velocity       * (1f - (Time.deltaTime * 2f));
        _hipsBody.angularVelocity = _hipsBody.angularVelocity * (1f - (Time.deltaTime * 2f));

        // The force is applied at a point up and forward of the hips, so it both moves and tilts
        // them; no ForceMode is passed, so Unity's default Force applies.
        _hipsBody.AddForceAtPosition(direction * Time.deltaTime * _swingForce, _hipsBody.transform.TransformPoint(Vector3.up * 0.6f + Vector3.forward));

        foreach (Rigidbody body in _armsBodies)
        {
            // Arms are pushed along direction plus the hips' up at 0.24 of the swing force. Legs
            // get -0.17, so the limbs pull in opposite senses.
            body.AddForceAtPosition((direction + _hipsBody.transform.up) * Time.deltaTime * _swingForce * 0.24f, body.transform.TransformPoint(Vector3.up * 0.6f + Vector3.forward));
        }
        foreach(Rigidbody body in _legsBodies)
        {
            body.AddForceAtPosition((direction + _hipsBody.transform.up) * Time.deltaTime * _swingForce * -0.17f, body.transform.TransformPoint(Vector3.up * 0.6f + Vector3.forward));
        }
    }

    private void PlayPooperAudio(AudioClip clip)
    {
        _pooperAudio.clip = clip;
        _pooperAudio.Play();
    }

    /// <summary>
    /// Called when the spawner finishes retracting; cuts hip velocity and spin to a tenth, e.g. 5
    /// units/s becomes 0.5.
    /// </summary>
    public void FinishedRetracting(PoopSpawner poopSpawner, PoopSegment finalPoopSegment)
    {
        _hipsBody.velocity *= 0.1f;
        _hipsBody.angularVelocity *= 0.1f;
    }
}
