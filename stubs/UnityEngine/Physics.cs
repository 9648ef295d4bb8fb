// Stand-in for UnityEngine's 2D physics types (Rigidbody2D, colliders, joints, Physics2D), written
// from the game's calls. No simulation: bodies keep the forces and settings they are given, and
// contacts reach the game only when the host reports them (Engine.Contact).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public float angularDrag { get; set; }
        public float angularVelocity { get; set; }
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; }
        /// <summary>Host side: the sum of the forces and torques applied so far.</summary>
        public Vector2 appliedForce;
        public float appliedTorque;

        public Rigidbody2D() { mass = 1; }

        public Vector2 position { get { return new Vector2(transform.position.x, transform.position.y); } }

        /// <summary>Degrees around z.</summary>
        public float rotation
        {
            get
            {
                Quaternion q = transform.rotation;
                return (float)(System.Math.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.y * q.y + q.z * q.z)) * 180 / System.Math.PI);
            }
        }

        public void AddForce(Vector2 force) { appliedForce += force; }
        public void AddForce(Vector2 force, ForceMode2D mode) { appliedForce += force; }
        public void AddTorque(float torque, ForceMode2D mode) { appliedTorque += torque; }
    }

    public class Collider2D : Behaviour
    {
        internal readonly HashSet<Collider2D> ignored = new HashSet<Collider2D>();
        public Vector2 offset { get; set; }
        /// <summary>Set by the scene: a trigger reports OnTriggerEnter2D instead of a collision.</summary>
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }
    }

    public struct ContactPoint2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    /// <summary>What a script's OnCollisionEnter2D gets: collider is the incoming one, otherCollider its own.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        internal Collider2D otherCollider { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }

        internal Collision2D(Collider2D incoming, Collider2D own, Vector2 normal)
        {
            collider = incoming;
            otherCollider = own;
            contacts = new[] { new ContactPoint2D { collider = incoming, otherCollider = own, normal = normal } };
        }
    }

    public class HingeJoint2D : Behaviour
    {
        public bool useLimits { get; set; }
    }

    public class SpringJoint2D : Behaviour
    {
        public float distance { get; set; }
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) { Engine.IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore) { Engine.IgnoreCollision(collider1, collider2, ignore); }
    }
}
