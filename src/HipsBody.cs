using UnityEngine;

/// <summary>
/// Finds, each physics step, the nearest point of the Ground layer within reach of the hips.
/// </summary>
public class HipsBody : MonoBehaviour
{
    [SerializeField] private float _reach = 2f;

    private Vector3? _groundPoint;

    public Vector3? GroundPoint => _groundPoint;
    public bool HasGroundNearby => _groundPoint.HasValue;

    private void FixedUpdate()
    {
        var position = transform.position;
        var nearestDistance = Mathf.Infinity;
        _groundPoint = null;

        foreach (var collider in Physics.OverlapSphere(position, _reach, 1 << (int)LayerName.Ground))
        {
            var point = collider.ClosestPoint(position);
            var distance = Vector3.Distance(point, position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                _groundPoint = point;
            }
        }
    }
}
