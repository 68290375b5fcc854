/*
 * Turns this object every frame to face the game camera's position, as adjusted by WithY.
 */
using Framework;
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
    void Update()
    {
        Vector3 direction = (SingletonBehaviour<GameCamera>.Instance.transform.position.WithY(transform.position.y) - transform.position);
        transform.rotation = Quaternion.LookRotation(direction.normalized);
    }
}
