/*
 * Turns off collision between this object and anything overlapping it, at Awake and on each
 * physics step until ignoreTime runs out: every collider found in a slightly enlarged box is
 * paired with this object's first collider. The box is the first child BoxCollider's bounds, or
 * the transform itself when there is none.
 */
using UnityEngine;

public class IgnoreOverlappingColliders : MonoBehaviour
{
    /// <summary>
    /// Counts down as the object lives, so it holds the remaining time, not a setting read once.
    /// </summary>
    public float ignoreTime = 0.25f;
    public float ignoreSize = 1.08f;

    private Collider thisCollider;
    private BoxCollider thisBoxCollider;

    private void Awake()
    {
        thisCollider = GetComponentInChildren<Collider>();
        thisBoxCollider = GetComponentInChildren<BoxCollider>();

        IgnoreOverlaps();
    }

    void FixedUpdate()
    {
        if(ignoreTime > 0)
        {
            ignoreTime -= Time.deltaTime;
            IgnoreOverlaps();
        }
    }

    private void IgnoreOverlaps()
    {
        if(thisBoxCollider == null)
        {
            // Without a box, half extents are lossyScale × ignoreSize / 2: scale (2, 1, 1) with
            // 1.08 gives (1.08, 0.54, 0.54).
            var colliders = Physics.OverlapBox(transform.position, transform.lossyScale * (ignoreSize * 0.5f), transform.rotation);

            foreach(Collider c in colliders)
            {
                Physics.IgnoreCollision(thisCollider, c);
            }
        }
        else
        {
            // The box's own centre and size are taken to world space, as the gizmo draws them.
            var colliders = Physics.OverlapBox(thisBoxCollider.transform.TransformPoint(thisBoxCollider.center), Vector3.Scale(thisBoxCollider.size, thisBoxCollider.transform.lossyScale) * (ignoreSize * 0.5f), thisBoxCollider.transform.rotation);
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
            Gizmos.DrawCube(thisBoxCollider.center, thisBoxCollider.size * ignoreSize);
        }
    }
}
