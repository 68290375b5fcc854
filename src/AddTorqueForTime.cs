/*
 * Spins a Rigidbody about one of its local axes for a limited time: after an optional delay, each
 * physics step applies torque times step length as an impulse, boosted while leaning, then the
 * component removes itself, first stiffening a ConfigurableJoint if set to.
 */
using UnityEngine;

public class AddTorqueForTime : MonoBehaviour
{
    public SnapAxis axis = SnapAxis.Z;
    public float torque = 20;
    public float time = 0.3f;
    public float delay = 0;

    Rigidbody body;

    public bool strengthenJointOnDeath;
    public float jointStrengthOnDeath = 300;

    public float extraAdaptiveTorqueLeaningLeft;
    public float extraAdaptiveTorqueLeaningRight;

    // Use this for initialization
    void Start()
    {
        body = GetComponent<Rigidbody>();
        // Raised cap so strong impulses can spin the body fast.
        body.maxAngularVelocity = 190;
    }

    public static AddTorqueForTime AddTorque(GameObject gameObject, SnapAxis axis, float torque, float time, float delay = 0)
    {
        var add = gameObject.AddComponent<AddTorqueForTime>();

        add.torque = torque;
        add.axis = axis;
        add.time = time;
        add.delay = delay;

        return add;
    }


    void FixedUpdate()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
            return;
        }

        time -= Time.deltaTime;
        if (time <= 0)
        {
            if (strengthenJointOnDeath)
            {
                var joint = body.GetComponent<ConfigurableJoint>();
                if(joint != null)
                {
                    // The copied YZ drive, with its spring changed, goes to both angular drives,
                    // so X also takes YZ's other settings.
                    var drive = joint.angularYZDrive;
                    drive.positionSpring = jointStrengthOnDeath;
                    joint.angularYZDrive = drive;
                    joint.angularXDrive = drive;
                }
            }

            Destroy(this);
        }

        float computeTorque = torque;

        if (extraAdaptiveTorqueLeaningLeft != 0)
        {
            // Leaning is judged by the world x of the local up axis: with torque 20, extra left 10
            // and up.x = -0.5, this step uses 30.
            if (transform.up.x < -0.4f)
            {
                computeTorque += extraAdaptiveTorqueLeaningLeft;
            }
        }

        if (extraAdaptiveTorqueLeaningRight != 0)
        {
            if (transform.up.x > 0.4f)
            {
                computeTorque += extraAdaptiveTorqueLeaningRight;
            }
        }

        // Z maps to local forward, X to local right, any other axis to local up.
        body.AddTorque(transform.TransformDirection(axis == SnapAxis.Z ? Vector3.forward : axis == SnapAxis.X ? Vector3.right : Vector3.up) * computeTorque * Time.deltaTime, ForceMode.Impulse);
    }
}
