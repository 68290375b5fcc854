// A stand-in for the Unity engine: joints, which hold their settings; nothing solves them.
namespace UnityEngine
{
    public enum ConfigurableJointMotion
    {
        Locked = 0,
        Limited = 1,
        Free = 2
    }

    public struct JointDrive
    {
        public float positionSpring { get; set; }
        public float positionDamper { get; set; }
        public float maximumForce { get; set; }
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        /// <summary>
        /// With autoConfigureConnectedAnchor left true, Unity computes this value itself; this stub
        /// only keeps whatever was last set.
        /// </summary>
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public float breakForce { get; set; } = float.PositiveInfinity;
    }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
        public JointDrive xDrive { get; set; } = FreeDrive;
        public JointDrive yDrive { get; set; } = FreeDrive;
        public JointDrive zDrive { get; set; } = FreeDrive;
        public JointDrive angularXDrive { get; set; } = FreeDrive;
        public JointDrive angularYZDrive { get; set; } = FreeDrive;
        public SoftJointLimit linearLimit { get; set; }

        private static JointDrive FreeDrive => new JointDrive { maximumForce = float.MaxValue };
    }
}
