/*
 * Each LateUpdate, copies the position and rotation of a rigidbody's transform. Once that
 * rigidbody is gone and _destroyIfFollowerDestroyed is set, counts down about two seconds and then
 * destroys its own GameObject.
 */
using UnityEngine;

public class FollowRigidbody : MonoBehaviour
{
    [SerializeField]
    private Rigidbody _followBody;

    [SerializeField]
    private bool _destroyIfFollowerDestroyed;

    private float delay = 2;

    public void SetFollowBody(Rigidbody body)
    {
        _followBody = body;
    }

    void LateUpdate()
    {
        if (_followBody != null)
        {
            transform.rotation = _followBody.transform.rotation;
            transform.position = _followBody.transform.position;
        }
        else
        {
            if(_destroyIfFollowerDestroyed)
            {
                // delay is not reset when SetFollowBody assigns a new body, so a later loss
                // continues from the remaining time.
                if(delay > 0f)
                {
                    delay -= Time.deltaTime;
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
