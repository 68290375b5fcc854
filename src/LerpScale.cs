/*
 * Pulses scale up to 0.05 above its start on each axis, repeating every π seconds.
 */
using UnityEngine;

public class LerpScale : MonoBehaviour
{
    private Vector3 _startScale;

    private void Awake()
    {
        _startScale = transform.localScale;
    }

    void Update()
    {
        transform.localScale = _startScale + Vector3.one * 0.4f * (Mathf.Abs(Mathf.Sin(Time.time)) * 0.125f);
    }
}
