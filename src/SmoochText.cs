/*
 * Rocks the object about z within ±1 degree, because Euler takes degrees.
 */
using TMPro;
using UnityEngine;

public class SmoochText : MonoBehaviour
{

    public float wobbleSpeed = 3;
    
    void Start()
    {
        
    }

    void Update()
    {
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * wobbleSpeed));
    }
}
