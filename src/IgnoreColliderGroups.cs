/*
 * Sets collision between two groups of colliders on or off, pair by pair, using
 * Physics.IgnoreCollision. The instance form crosses every collider under each object of
 * colliderGroup1 with every collider under each object of colliderGroup2, at Awake and/or Start as
 * flagged, using setToIgnore; UnignoreColliders undoes that same cross product. The static
 * overloads do the same for two collider arrays, two objects' hierarchies, or one collider against
 * a group, with the caller choosing on or off.
 */
using UnityEngine;

public class IgnoreColliderGroups : MonoBehaviour
{
    public bool ignoreOnStart = true;
    public bool ignoreOnAwake = false;
    /// <summary>
    /// When false, IgnoreColliders turns collision back on for the pairs instead.
    /// </summary>
    public bool setToIgnore = true;
    public GameObject[] colliderGroup1;
    public GameObject[] colliderGroup2;

    private void Awake()
    {
        if (ignoreOnAwake)
        {
            IgnoreColliders();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if (ignoreOnStart)
        {
            IgnoreColliders();
        }
    }

    public void IgnoreColliders()
    {
        foreach(GameObject element1 in colliderGroup1)
        {
            // Children of each group1 object are fetched once per object, but group2 children are
            // fetched again for every group1 object.
            Collider[] components = element1.GetComponentsInChildren<Collider>();

            foreach (GameObject element2 in colliderGroup2)
            {
                Collider[] components2 = element2.GetComponentsInChildren<Collider>();

                // Cost is the product of the counts: two group1 objects with 3 colliders each
                // against one group2 object with 4 gives 2 × 3 × 4 = 24 calls.
                foreach (Collider c in components)
                {
                    foreach (Collider c2 in components2)
                    {
                        Physics.IgnoreCollision(c, c2, setToIgnore);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Pairs this object's own colliders, including children's, with the given list, using
    /// setToIgnore rather than always ignoring.
    /// </summary>
    public void IgnoreColliders(Collider[] collidersToIgnore)
    {
        var colliders = GetComponentsInChildren<Collider>();
        
        foreach (var collider in colliders)
        {
            foreach (var toIgnoreCollider in collidersToIgnore)
            {
                Physics.IgnoreCollision(collider, toIgnoreCollider, setToIgnore);
            }
        }
    }

    public static void IgnoreColliders(Collider[] group1, Collider[] group2, bool ignore)
    {
        foreach (var collider in group1)
        {
            foreach (var otherCollider in group2)
            {
                Physics.IgnoreCollision(collider, otherCollider, ignore);
            }
        }
    }

    /// <summary>
    /// Only colliders on active objects in each hierarchy are collected, as GetComponentsInChildren
    /// skips inactive ones by default.
    /// </summary>
    public static void IgnoreColliders(GameObject group1, GameObject group2, bool ignore)
    {
        var group1Colliders = group1.GetComponentsInChildren<Collider>();
        var group2Colliders = group2.GetComponentsInChildren<Collider>();

        foreach (var collider1 in group1Colliders)
        {
            foreach (var collider2 in group2Colliders)
            {
                Physics.IgnoreCollision(collider1, collider2, ignore);
            }
        }
    }
    
    public static void IgnoreColliders(Collider collider, GameObject group, bool ignore)
    {
        var groupColliders = group.GetComponentsInChildren<Collider>();

        foreach (var groupCollider in groupColliders)
        {
            Physics.IgnoreCollision(collider, groupCollider, ignore);
        }
    }

    public static void IgnoreColliders(Collider collider, Collider[] otherColliders, bool ignore)
    {
        foreach (var otherCollider in otherColliders)
        {
            Physics.IgnoreCollision(collider, otherCollider, ignore);
        }
    }

    /// <summary>
    /// Always re-enables collision, regardless of setToIgnore, over the same groups IgnoreColliders
    /// uses.
    /// </summary>
    public void UnignoreColliders()
    {
        foreach (GameObject element1 in colliderGroup1)
        {
            Collider[] components = element1.GetComponentsInChildren<Collider>();

            foreach (GameObject element2 in colliderGroup2)
            {
                Collider[] components2 = element2.GetComponentsInChildren<Collider>();

                foreach (Collider c in components)
                {
                    foreach (Collider c2 in components2)
                    {
                        Physics.IgnoreCollision(c, c2, false);
                    }
                }
            }
        }
    }

    public void UnignoreColliders(Collider[] collidersToUnignore)
    {
        var colliders = GetComponentsInChildren<Collider>();

        foreach (var collider in colliders)
        {
            foreach (var toUnignoreCollider in collidersToUnignore)
            {
                Physics.IgnoreCollision(collider, toUnignoreCollider, false);
            }
        }
    }
}
