/*
 * After all Update calls each frame, places this object at a world-space offset from a followed
 * transform and copies its rotation. If no transform is assigned, Awake searches the followDummy
 * hierarchy for a descendant carrying this object's own name. The offset can instead be copied
 * once from another FollowAtOffset.
 */
using UnityEngine;

public class FollowAtOffset : MonoBehaviour
{
    [SerializeField]
    private Vector3 offset = Vector3.right;

    public Vector3 Offset { get { return offset; } }
    
    [SerializeField]
    private FollowAtOffset sameOffsetAs;

    [SerializeField]
    private Transform followDummy;

    [SerializeField]
    private Transform followTransform;

    void Awake()
    {
        if(followTransform == null)
        {
            // followDummy must be assigned whenever followTransform is empty, since the search
            // reads its children.
            followTransform = FindChildRecursive(followDummy, name);
        }

        // Copied once here, so later changes to the other component's offset are not picked up.
        if(sameOffsetAs != null)
            offset = sameOffsetAs.Offset;
    }

    private void LateUpdate()
    {
        if(followTransform != null)
        {
            // The offset is added in world space and is not rotated with the followed transform.
            transform.position = followTransform.position + offset;
            transform.rotation = followTransform.rotation;
        }
        else
            Debug.Log(" no followTransform " + name);
    }
    
    /// <summary>
    /// Depth-first and pre-order: each child is compared before its own descendants and before its
    /// later siblings. Returns the first match, or null when none is found; the root itself is
    /// never compared.
    /// </summary>
    private Transform FindChildRecursive(Transform t, string name)
    {
        for(int i = 0; i < t.childCount; i++)
        {
            if(t.GetChild(i).name == name)
            {
                return t.GetChild(i);
            }
            Transform foundDescendant = FindChildRecursive(t.GetChild(i), name);
            if(foundDescendant != null)
            {
                return foundDescendant;
            }
        }
        return null;
    }

}
