/*
 * Destroys the whole GameObject once its countdown, in scaled frame time, reaches zero.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    [SerializeField] private float time = 2f;
    
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }
}
