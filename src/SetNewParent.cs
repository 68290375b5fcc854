/*
 * Moves this object under _newParent in Awake, Start or both, as flagged; a null parent moves it
 * to the root.
 */
using UnityEngine;

public class SetNewParent : MonoBehaviour
{
    [SerializeField] private Transform _newParent;
    [SerializeField] private bool _onStart = true;
    [SerializeField] private bool _onAwake;

    private void Awake()
    {
        if (_onAwake)
        {
            transform.parent = _newParent;
        }
    }

    private void Start()
    {
        if (_onStart)
        {
            transform.parent = _newParent;
        }
    }
}
