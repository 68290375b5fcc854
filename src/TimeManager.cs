/*
 * Drives Unity's global Time.timeScale as a singleton, easing it toward a target scale each
 * physics step and keeping Time.fixedDeltaTime at 0.01 times the scale. Callers set the target
 * with LerpTimeScaleTo, jump at once with SnapTimeScaleTo, or use FreezeTime and UnfreezeTime.
 * Stutter zeroes time briefly for a hit pause. While it runs, FixedUpdate skips easing, and
 * LateUpdate restores the saved scale once enough unscaled time passes. Function keys toggle debug
 * presets.
 */
using Framework;
using UnityEngine;

public class TimeManager : SingletonBehaviour<TimeManager>
{
	[SerializeField] private float _targetScale = 1f;
	[SerializeField] private float _lowerTimestepInitiallyTo = 0.01f;
	float stutterTime = 0f;

	/// <summary>
	/// Any target at or below 0.1 counts, so the F1 preset of 0.1 reads as paused.
	/// </summary>
	public bool IsPaused { get { return _targetScale <= 0.1f; } }
	/// <summary>
	/// Covers targets above 0.3 up to 0.9, so the F2, F3 and F4 presets qualify but F1 does not.
	/// </summary>
	public bool IsSlowMo { get { return _targetScale <= 0.9f && _targetScale > 0.3f; } }
	private float _stutterTimeLeft;
	private float _preStutterTimescale;
	private bool _stuttering;

	void Start()
	{
		Time.fixedDeltaTime = _lowerTimestepInitiallyTo * Time.timeScale;
	}

	public void FreezeTime()
	{
		_targetScale = 0f;
		Time.timeScale = 0f;
	}

	public void UnfreezeTime()
	{
		_targetScale = 1f;
		Time.timeScale = 1f;
	}

	public void SnapTimeScaleTo(float scale)
	{
		Time.timeScale = _targetScale = scale;
		Time.fixedDeltaTime = 0.01f * Time.timeScale;
	}

	public void LerpTimeScaleTo(float scale)
	{
		_targetScale = scale;
	}

	public void Stutter()
	{
		//If I'm sleeping or disabled I shouldn't do this
		if (enabled == false)
			return;

		stutterTime = Time.time;

		//I'm stuttering, but my old time is important
		//Time.timeScale is 0 at the moment, and that's bad
		if (!_stuttering)
		{
			// Saving only on the first stutter keeps a repeated stutter from saving zero as the
			// scale to restore.
			_preStutterTimescale = Time.timeScale;
		}

		//Set my timescale to zero
		Time.timeScale = 0.0f;
		_stuttering = true;
		_stutterTimeLeft = 0.06f;
	}

	void LateUpdate()
	{
		//If we are stuttering
		if (_stuttering)
		{
			// Unscaled time is needed because scaled time stands still at zero scale.
			_stutterTimeLeft -= Time.unscaledDeltaTime;

			//check if stutter time is over, return to prestutter
			if (_stutterTimeLeft <= 0f)
			{
				Time.timeScale = _preStutterTimescale;
				_stuttering = false;
			}
		}
	}

	private void FixedUpdate()
	{
		//If I'm stuttering, don't do anything
		if (_stuttering) { return; }

		if (_targetScale > Time.timeScale)
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, _targetScale, Time.fixedDeltaTime * 3.33f);
			// When speeding up, the minimum step per fixed step grows from 0.333 to 20.333 times
			// fixedDeltaTime within 0.15 s of a stutter, so recovery is quick.
			Time.timeScale = Mathf.MoveTowards(Time.timeScale, _targetScale, Time.fixedDeltaTime * (0.333f + ((Time.time - stutterTime) < 0.15f ? 20 : 0)));
			// Keeps the physics step tied to the scale, for example 0.005 seconds at scale 0.5.
			Time.fixedDeltaTime = 0.01f * Time.timeScale;
		}
		else if (_targetScale < Time.timeScale)
		{
			Time.timeScale = Mathf.Lerp(Time.timeScale, _targetScale, Time.fixedDeltaTime * 5f);
			// Slowing down uses a stronger lerp factor and a larger minimum step than speeding up.
			Time.timeScale = Mathf.MoveTowards(Time.timeScale, _targetScale, Time.fixedDeltaTime * 0.5f);
			Time.fixedDeltaTime = 0.01f * Time.timeScale;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.F1))
		{
			// Each key toggles: any scale below 1 snaps back to 1; otherwise it snaps to the key's
			// preset.
			if (Time.timeScale < 1f)
			{
				SnapTimeScaleTo(1f);
			}
			else
			{
				SnapTimeScaleTo(0.1f);
			}
		}

		if (Input.GetKeyDown(KeyCode.F2))
		{
			if (Time.timeScale < 1f)
			{
				SnapTimeScaleTo(1f);
			}
			else
			{
				SnapTimeScaleTo(0.5f);
			}
		}

		if (Input.GetKeyDown(KeyCode.F3))
		{
			if (Time.timeScale < 1f)
			{
				SnapTimeScaleTo(1f);
			}
			else
			{
				SnapTimeScaleTo(0.8f);
			}
		}

		if (Input.GetKeyDown(KeyCode.F4))
		{
			if (Time.timeScale < 1f)
			{
				SnapTimeScaleTo(1f);
			}
			else
			{
				SnapTimeScaleTo(0.9f);
			}
		}

		if (Input.GetKeyDown(KeyCode.F6))
		{
			if (Time.timeScale < 1f)
			{
				SnapTimeScaleTo(1f);
			}
			else
			{
				// Unlike the other keys, F6 eases toward 0.02 instead of snapping.
				LerpTimeScaleTo(0.02f);
			}
		}
	}
}
