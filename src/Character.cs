using UnityEngine;

/// <summary>
/// Marks the root of a character.
/// </summary>
public class Character : MonoBehaviour
{
}
