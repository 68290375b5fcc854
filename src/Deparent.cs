/*
 * In Start, lifts this object up a chosen number of hierarchy levels, or straight to the root.
 */
using UnityEngine;

public class Deparent : MonoBehaviour
{
    [SerializeField] private int _deparentTimes = 1;
    [SerializeField] private bool _deparentCompletely;

    // Start is called before the first frame update
    void Start()
    {
        if (_deparentCompletely)
        {
            transform.parent = null;
            return;
        }

        for (int i = 0; i < _deparentTimes; i++)
        {
            if (transform.parent != null)
            {
                // With chain A > B > C > this and two passes, the parent becomes A.
                transform.parent = transform.parent.parent;
            }
        }
    }
}
