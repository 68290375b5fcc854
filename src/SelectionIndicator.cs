/*
 * Marks a world point, optionally pinned to a transform: Setup stores the point in that
 * transform's local space and Update maps it back each frame, so the marker moves, turns and
 * scales with it. Disappear plays a clip and then destroys the marker; Disable only hides the
 * visual child.
 */
using UnityEngine;

public class SelectionIndicator : MonoBehaviour
{
    Transform _followTransform;
    [SerializeField] Transform _visualObject;
    Vector3 _localOffset;

    Animation _animation;

    [SerializeField] AnimationClip _disappearClip;   

    private void Awake()
    {
        _animation = GetComponent<Animation>();
    }

    public void Setup(Transform follow, Vector3 point)
    {
        _followTransform = follow;

        if (_followTransform != null)
        {
            _localOffset = _followTransform.InverseTransformPoint(point);

            transform.position = point;
        }
        else
        {
            transform.position = point;
        }
    }

    public void Disappear()
    {
        _animation.clip = _disappearClip;
        _animation.Play();

        Destroy(this.gameObject, 0.5f);
    }

    public void Disable()
    {
        _visualObject.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (_followTransform != null)
        {
            // A destroyed target compares equal to null, so the marker then stays where it last
            // was.
            transform.position = _followTransform.TransformPoint(_localOffset);
        }
    }

}
