/*
 * Pushes a Rigidbody for a limited time: after an optional delay, every physics step applies force
 * times the step length as an impulse, at the centre or at a local-space point, until time runs
 * out and the component removes itself; the static AddForce factories attach and set it up.
 */
using UnityEngine;

public class AddForceForTime : MonoBehaviour
{
    public Vector3 force;
    public float time = 0.3f;
    public float delay = 0;
    private Vector3 localOffset = Vector3.zero;

    Rigidbody body;
    bool useLocalOffset = false;
    private bool useVelocityChange;
    /// <summary>
    /// Makes each step rotate force from local into world space.
    /// </summary>
    private bool useLocalDirection = false;

    public void SetLocalOffset(Vector3 pos)
    {
        localOffset = pos;
        useLocalOffset = true;
    }

    public void SetLocalDirection()
    {
        useLocalDirection = true;
    }

    // Use this for initialization
    void Start ()
    {
        body = GetComponent<Rigidbody>();


    }
    void FixedUpdate ()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(this);
        }
        if ( useLocalOffset)
        {
            // Force (0, 10, 0) with a 0.02 s step gives a 0.2 impulse per step, about 15 steps
            // over 0.3 s; the step that calls Destroy still pushes, since the rest of this method
            // runs after Destroy.
            body.AddForceAtPosition( (useLocalDirection ? transform.TransformDirection(force) : force) * Time.deltaTime, body.transform.TransformPoint(localOffset), useVelocityChange ? ForceMode.VelocityChange : ForceMode.Impulse);
        } else
        {
            body.AddForce( (useLocalDirection ? transform.TransformDirection(force) : force) * Time.deltaTime, useVelocityChange ? ForceMode.VelocityChange : ForceMode.Impulse);
        }
    }

    /// <summary>
    /// Always adds a new component, so repeated calls stack.
    /// </summary>
    public static AddForceForTime AddForce(GameObject gameObject, Vector3 force, Vector3 offset, float time, bool useVelocityChange = false)
    {
        var addForceForTime = gameObject.AddComponent<AddForceForTime>();
        
        addForceForTime.force = force;
        addForceForTime.time = time;
        addForceForTime.useLocalOffset = true;
        addForceForTime.localOffset = offset;
        addForceForTime.useVelocityChange = useVelocityChange;
        
        return addForceForTime;
    }

    public static AddForceForTime AddForce(GameObject gameObject, Vector3 force, float time, bool useVelocityChange = false)
    {
        // An existing component is returned unchanged, keeping its old force and time.
        var addForceForTime = gameObject.GetComponent<AddForceForTime>();
        
        if (addForceForTime == null)
        {
            addForceForTime = gameObject.AddComponent<AddForceForTime>();

            addForceForTime.force = force;
            addForceForTime.time = time;
            addForceForTime.useVelocityChange = useVelocityChange;
        }

        return addForceForTime;
    }
}
