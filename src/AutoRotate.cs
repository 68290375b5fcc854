using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed = 100;
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Runs in FixedUpdate, so the spin speed is in degrees per second about local Y.
    /// </summary>
    private void FixedUpdate()
    {
        transform.Rotate(0, _rotationSpeed * Time.deltaTime, 0, Space.Self);
    }
}
