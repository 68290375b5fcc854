/*
 * Looks up and stores this object's Animator in Start.
 */
using UnityEngine;

public class DestroyOnAnimationComplete : MonoBehaviour
{
    private Animator _animator;

    void Start()
    {
        _animator = GetComponent<Animator>();
    }
}
