/*
 * Each frame, pulses the scale slightly above the size recorded in Awake.
 */
using UnityEngine;

public class PingPongScale : MonoBehaviour
{
    private Vector3 _startScale;

    public float amount = 3f;

    void Awake()
    {
        _startScale = transform.localScale;
    }

    void Update()
    {
        // |sin(8t)| runs from 0 to 1, so each axis grows by at most 0.01.
        transform.localScale = _startScale + Vector3.one * (Mathf.Abs(Mathf.Sin(Time.time * 8)) * 0.01f);
    }
}
