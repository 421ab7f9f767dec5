// Stand-in for the Unity engine's physics (UnityEngine): bodies move by their velocity and joints
// break when a limit is 0. It detects no contacts: a host delivers them with GameObject.SendMessage.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Change(force, mode);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Change(torque, mode);

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) v *= Time.fixedDeltaTime;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) v /= mass;
            return v;
        }

        /// <summary>
        /// The physics step: moves each non-kinematic body by velocity x dt and breaks each joint
        /// with a limit of 0, telling its object with OnJointBreak before the joint is removed.
        /// </summary>
        internal static void Step()
        {
            foreach (Component c in Engine.live.ToList())
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                if (c is Rigidbody body && !body.isKinematic)
                {
                    body.transform.localPosition += body.velocity * Time.fixedDeltaTime;
                }
                if (c is Joint joint && (joint.breakForce == 0 || joint.breakTorque == 0))
                {
                    joint.gameObject.SendMessage("OnJointBreak", joint.breakForce);
                    Engine.Kill(joint);
                }
            }
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
        public Vector3 axis;
        public bool enableCollision;
        public bool enablePreprocessing = true;
    }

    public class FixedJoint : Joint
    {
    }

    public class HingeJoint : Joint
    {
        public JointMotor motor;
        public bool useMotor;
        public JointSpring spring;
        public bool useSpring;
    }

    public struct JointMotor
    {
        public float force;
        public float targetVelocity;
    }

    public struct JointSpring
    {
        public float targetPosition;
    }

    public class Collider : Component
    {
    }

    /// <summary>What a host hands to OnCollisionEnter.</summary>
    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
    }
}
