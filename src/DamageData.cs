/*
 * Carries one hit's type, amount, world position and surface normal from the damage source to
 * Damageable and its listeners; values are fixed at construction.
 */
using UnityEngine;

public class DamageData {
    private DamageType _type;
    private int _amount;
    private Vector3 _position;
    private Vector3 _normal;

    public DamageData(DamageType type, int amount, Vector3 position, Vector3 normal) {
        _type = type;
        _amount = amount;
        _position = position;
        _normal = normal;
    }

    public DamageType Type => _type;
    public int Amount => _amount;
    public Vector3 Position => _position;
    public Vector3 Normal => _normal;
}
