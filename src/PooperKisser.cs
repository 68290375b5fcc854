/*
 * A coroutine extends the spawner until it has at least _poopLength segments, playing a sound each
 * frame meanwhile, then stops extending one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PooperKisser : MonoBehaviour {
    [SerializeField] private PoopSpawner _poopSpawner;
    [SerializeField] private float _poopLength = 2f;
    public Rigidbody waist;
    public SoundManager.EffectSoundBank poopSound;

    IEnumerator Start() {
        // The waist stays kinematic for the first frame of extension only.
        waist.isKinematic = true;
        _poopSpawner.Extend(true);
        yield return null;
        waist.isKinematic = false;

        var extendSuccess = false;
        while (!extendSuccess) {
            poopSound.Play(transform.position);
            extendSuccess = _poopSpawner._currentSegments.Count >= _poopLength;
            yield return null;
        }

        yield return null;

        _poopSpawner.Extend(false);
    }

    void Update() {

    }
}
