/*
 * Tints the listed renderers red for a tenth of a second on each hit, then restores the colours
 * they had in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageableFlashColour : MonoBehaviour, IDamageable {
    [SerializeField] private Renderer[] _meshRenderers;
    private Color[] _defaultMeshColours;
    private Coroutine _flashRoutine;

    void Awake() {
        _defaultMeshColours = new Color[_meshRenderers.Length];
        for (int i = 0; i < _meshRenderers.Length; i++) {
            // Reading material gives each renderer its own material instance, so tinting doesn't
            // change other objects sharing the asset.
            _defaultMeshColours[i] = _meshRenderers[i].material.color;
        }
    }

    public void Flash(Color colour, float t) {
        // Stopping the running flash first means overlapping hits restart the timer instead of one
        // flash restoring colours under another.
        if (_flashRoutine != null) {
            StopCoroutine(_flashRoutine);
        }
        _flashRoutine = StartCoroutine(FlashRoutine(colour, t));
    }

    IEnumerator FlashRoutine(Color colour, float t) {
        foreach (var mesh in _meshRenderers) {
            mesh.material.color = colour;
        }
        yield return new WaitForSeconds(t);
        for (int i = 0; i < _meshRenderers.Length; i++) {
            _meshRenderers[i].material.color = _defaultMeshColours[i];
        }
    }

    public void TakeDamage(DamageData damageData) {
        Flash(Color.red, 0.1f);
    }

    public void Die(DamageData damageData) { }
}
