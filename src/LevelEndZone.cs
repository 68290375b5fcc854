using UnityEngine;
using Framework;

/// <summary>
/// Invisible level end marker; the renderer is only an editor aid.
/// </summary>
public class LevelEndZone : SingletonBehaviour<LevelEndZone> {
    // Start is called before the first frame update
    void Start() {
        var renderer = GetComponent<Renderer>();
        if (renderer != null) {
            renderer.enabled = false;
        }
    }

    // Update is called once per frame
    void Update() {

    }
}
