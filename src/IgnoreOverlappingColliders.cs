using UnityEngine;

/// <summary>
/// For a short time after spawning, stops this collider from hitting anything it overlaps.
/// </summary>
public class IgnoreOverlappingColliders : MonoBehaviour
{
    public float ignoreTime = 0.25f;
    public float ignoreSize = 1.08f;

    private Collider thisCollider;
    private BoxCollider thisBoxCollider;

    private void Awake()
    {
        // Takes the first collider found, which may be a different one from the box collider found
        // below.
        thisCollider = GetComponentInChildren<Collider>();
        thisBoxCollider = GetComponentInChildren<BoxCollider>();

        IgnoreOverlaps();
    }

    void FixedUpdate()
    {
        // Keeps checking each step until ignoreTime runs out, catching things that overlap during
        // that time.
        if(ignoreTime > 0)
        {
            ignoreTime -= Time.deltaTime;
            IgnoreOverlaps();
        }
    }

    private void IgnoreOverlaps()
    {
        // With no box collider, the half extents come from the world scale, so a unit cube scaled
        // up by 1.08 is used.
        if(thisBoxCollider == null)
        {
            var colliders = Physics.OverlapBox(transform.position, transform.lossyScale * (ignoreSize * 0.5f), transform.rotation);

            foreach(Collider c in colliders)
            {
                Physics.IgnoreCollision(thisCollider, c);
            }
        }
        else
        {
            // Box size is local and scale is not applied here, while the gizmo is drawn with the
            // full transform.
            var colliders = Physics.OverlapBox(transform.position, thisBoxCollider.size * (ignoreSize * 0.5f), transform.rotation);
            foreach(Collider c in colliders)
            {
                Physics.IgnoreCollision(thisCollider, c);
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, 1, 0.2f);
        Gizmos.matrix = transform.localToWorldMatrix;

        thisBoxCollider = GetComponentInChildren<BoxCollider>();

        if(thisBoxCollider == null)
        {
            Gizmos.DrawCube(Vector3.zero, Vector3.one * ignoreSize);
        }
        else
        {
            Gizmos.DrawCube(Vector3.zero, thisBoxCollider.size * ignoreSize);
        }
    }
}
