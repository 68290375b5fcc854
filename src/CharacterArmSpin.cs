using UnityEngine;

/// <summary>
/// Spins an arm about its own axis for a while.
/// </summary>
public class CharacterArmSpin : MonoBehaviour
{
    [SerializeField] private SnapAxis _axis = SnapAxis.Z;
    [SerializeField] private float _torque = 20f;

    public void Spin(float time)
    {
        AddTorqueForTime.AddTorque(gameObject, _axis, _torque, time);
    }
}
