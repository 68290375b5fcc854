/*
 * Hides its renderer, then eases the camera field of view toward a target once the spawner passes
 * this zone's x.
 */
using UnityEngine;

public class CameraZone : MonoBehaviour {
    [SerializeField] private PoopSpawner _poopSpawner;
    [SerializeField] private Camera _camera;
    [SerializeField] private float _targetFOV = 60f;
    private void Start() {
        var renderer = GetComponent<Renderer>();
        if (renderer != null) {
            renderer.enabled = false;
        }
    }
    void Update() {
        if (_poopSpawner.transform.position.x > transform.position.x) {
            // At 2.5 degrees per second, going from 60 to 40 takes 8 seconds.
            _camera.fieldOfView = Mathf.MoveTowards(_camera.fieldOfView, _targetFOV, Time.deltaTime * 2.5f);
        }
    }
}
