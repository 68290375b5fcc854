/*
 * Each LateUpdate, copies the rotation of an assigned transform, which must not be null.
 */
using UnityEngine;

public class FollowRotation : MonoBehaviour
{
    [SerializeField]
    private Transform _followTransform;

    void Start()
    {

    }

    private void LateUpdate()
    {
        transform.rotation = _followTransform.rotation;
    }

    public Transform GetFollowTransform()
    {
        return _followTransform;
    }
}
