/*
 * Each frame until a target is set, a ray from the main camera through the mouse is cast against
 * the masked layers within _maxDistance; a left press on a hit also spawns a SelectionIndicator
 * set up on the hit object.
 */
using Framework;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Follows the point under the mouse until a left press over it sets it as the player's target,
/// which then stays put until Deselect.
/// </summary>
public class PlayerTargetSelector : SingletonBehaviour<PlayerTargetSelector>
{
    [SerializeField] private LayerMask _layerMask;
    [SerializeField] private float _maxDistance = 100f;
    [SerializeField] private SelectionIndicator _selectionIndicatorPrefab;

    private bool _hasTarget;
    private bool _hasPlayerSetTarget;
    private Vector3 _selectedPoint;
    private Vector3 _selectedNormal;
    private SelectionIndicator _selectionIndicator;

    public bool HasTarget => _hasTarget;
    public bool HasPlayerSetTarget => _hasPlayerSetTarget;
    public Vector3 SelectedPoint => _selectedPoint;
    public Vector3 SelectedNormal => _selectedNormal;

    private void Update()
    {
        // Returning here freezes the point, the normal and HasTarget at their values from the
        // frame of the click.
        if (_hasPlayerSetTarget)
        {
            return;
        }

        var ray = Camera.main.ScreenPointToRay(Mouse.current.position.ReadValue());
        // A miss clears HasTarget but keeps the old point and normal.
        _hasTarget = Physics.Raycast(ray, out var hit, _maxDistance, _layerMask);
        if (!_hasTarget)
        {
            return;
        }

        _selectedPoint = hit.point;
        _selectedNormal = hit.normal;

        if (Mouse.current.leftButton.wasPressedThisFrame)
        {
            _hasPlayerSetTarget = true;
            _selectionIndicator = Instantiate(_selectionIndicatorPrefab, hit.point, Quaternion.identity);
            _selectionIndicator.Setup(hit.transform, hit.point);
        }
    }

    public void Deselect()
    {
        // The next Update resumes tracking the mouse; with no indicator held, only the flag
        // changes.
        _hasPlayerSetTarget = false;
        if (_selectionIndicator != null)
        {
            _selectionIndicator.Disappear();
            _selectionIndicator = null;
        }
    }
}
