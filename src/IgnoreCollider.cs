/*
 * Switches collision off, or on, between the colliders on this object and its children and those
 * under colliderParentToIgnore, at Awake, Start and/or every frame as flagged. IgnoreColliders
 * records this object's colliders so UnignoreColliders can restore the same pairs; the array
 * overloads pair this object's colliders with a given list instead.
 */
using UnityEngine;

public class IgnoreCollider : MonoBehaviour
{
    public bool ignoreOnStart = true;
    public bool ignoreOnAwake = false;
    public bool ignoreOnUpdate = false;
    /// <summary>
    /// False makes IgnoreColliders re-enable the pairs instead of disabling them.
    /// </summary>
    public bool ignoreCollidersOn = true;
    public GameObject colliderParentToIgnore;
    private Collider[] ignoredColliders;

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

    // Update is called once per frame
    void Update()
    {
        if (ignoreOnUpdate)
        {
            IgnoreColliders();
        }
    }

    public void IgnoreColliders()
    {
        // Without a target nothing is changed and the cached list stays as it was.
        if (colliderParentToIgnore == null)
        {
            return;
        }

        // Every pair is set, so 3 own colliders against 4 others make 12 calls, each Update when
        // ignoreOnUpdate is set.
        ignoredColliders = GetComponentsInChildren<Collider>();
        var toIgnore = colliderParentToIgnore.GetComponentsInChildren<Collider>();

        foreach (var collider in ignoredColliders)
        {
            foreach (var toIgnoreCollider in toIgnore)
            {
                Physics.IgnoreCollision(collider, toIgnoreCollider, ignoreCollidersOn);
            }
        }
    }
    
    public void IgnoreColliders(Collider[] collidersToIgnore)
    {
        var colliders = GetComponentsInChildren<Collider>();
        
        foreach (var collider in colliders)
        {
            foreach (var toIgnoreCollider in collidersToIgnore)
            {
                // Always disables collision, whatever ignoreCollidersOn says.
                Physics.IgnoreCollision(collider, toIgnoreCollider);
            }
        }
    }

    public void UnignoreColliders()
    {
        // Falls back to the current child colliders when IgnoreColliders has never run.
        var toUnignore = ignoredColliders == null ? GetComponentsInChildren<Collider>() : ignoredColliders;
        var unignore = colliderParentToIgnore.GetComponentsInChildren<Collider>();

        foreach (var collider in toUnignore)
        {
            foreach (var unignoreCollider in unignore)
            {
                Physics.IgnoreCollision(collider, unignoreCollider, false);
            }
        }
    }

    public void UnignoreColliders(Collider[] collidersToUnignore)
    {
        var colliders = GetComponentsInChildren<Collider>();

        foreach (var collider in colliders)
        {
            foreach (var unignoreCollider in collidersToUnignore)
            {
                Physics.IgnoreCollision(collider, unignoreCollider, false);
            }
        }
    }
}
