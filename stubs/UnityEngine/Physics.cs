// Stand-in for Unity's physics: no gravity and no pushing apart; colliders report contacts
// (OnCollisionEnter / OnTriggerEnter) when they begin to overlap, Raycast finds the nearest
// collider, and wheel colliders drive the Rigidbody above them. Plain own code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        [System.NonSerialized] internal float forwardSpeed;
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal abstract Shape Shape { get; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Shape Shape { get { return new Shape { kind = ShapeKind.Sphere, center = WorldCenter, radius = radius }; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Shape Shape { get { return new Shape { kind = ShapeKind.Box, center = WorldCenter, halfExtents = size * 0.5f }; } }
    }

    /// <summary>Upright; center is the middle of its height, as in Unity.</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Shape Shape
        {
            get { return new Shape { kind = ShapeKind.Capsule, center = WorldCenter, radius = radius, halfHeight = Mathf.Max(0, height / 2 - radius) }; }
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float steerAngle, motorTorque, brakeTorque;
        [System.NonSerialized] internal float roll;
        internal override Shape Shape { get { return default(Shape); } }

        /// <summary>The wheel's place and its steer and roll.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            // Unity moves this position along the suspension as it compresses; this stub gives the
            // wheel's own transform position, with no suspension travel.
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0) * Quaternion.Euler(roll, 0, 0);
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !(c is WheelCollider) && !c.destroyed) list.Add(col);
            return list;
        }

        /// <summary>A state entered by an animator counts as a swing: the colliders below it start
        /// new contacts with what they touch.</summary>
        internal static void Swing(Animator animator)
        {
            touching.RemoveWhere(p => p.Item1.transform.IsChildOf(animator.transform) && p.Item1.gameObject != animator.gameObject
                                   || p.Item2.transform.IsChildOf(animator.transform) && p.Item2.gameObject != animator.gameObject);
        }

        internal static void Step()
        {
            Drive();
            List<Collider> live = Live();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> began = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unity reports contacts only where at least one of the two colliders has a
                    // Rigidbody; here any two overlapping colliders on different bodies report,
                    // static ones included.
                    if (Body(a) == Body(b) || !Geometry.Overlap(a.Shape, b.Shape)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) began.Add((a, b));
                }
            touching = now;
            foreach ((Collider a, Collider b) in began)
            {
                Deliver(a, b);
                Deliver(b, a);
            }
        }

        /// <summary>What a collider is part of: the nearest object at or above it with a
        /// Rigidbody or an Animator, else its root. Parts of one body don't touch each other.</summary>
        static Transform Body(Collider c)
        {
            Transform t = c.transform;
            while (t.parent != null && t.gameObject.GetComponent<Rigidbody>() == null && t.gameObject.GetComponent<Animator>() == null) t = t.parent;
            return t;
        }

        static void Deliver(Collider self, Collider other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            Rigidbody body = self.attachedRigidbody;
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && Object.Alive(mb) && Object.Alive(other))
                    {
                        if (trigger) Engine.Send(mb, "OnTriggerEnter", other);
                        else Engine.Send(mb, "OnCollisionEnter", new Collision { collider = other });
                    }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Live())
            {
                Shape s = c.Shape;
                if (Geometry.Contains(s, origin) || !Geometry.Ray(s, origin, direction, maxDistance, out float d) || d >= best) continue;
                best = d;
                hitInfo = new RaycastHit { collider = c, distance = d };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Each Rigidbody with wheel colliders below it rolls forward with their motor
        /// torque against a drag of half its speed a second, slows with their brake torque, and turns with its steered wheels.</summary>
        static void Drive()
        {
            float dt = Time.deltaTime;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || !go.activeInHierarchy) continue;
                WheelCollider[] wheels = go.GetComponentsInChildren<WheelCollider>();
                if (wheels.Length == 0) continue;
                float torque = 0, brake = 0, steer = 0, front = float.MinValue, back = float.MaxValue;
                foreach (WheelCollider w in wheels)
                {
                    torque += w.motorTorque;
                    brake += w.brakeTorque;
                    if (Mathf.Abs(w.steerAngle) > Mathf.Abs(steer)) steer = w.steerAngle;
                    front = Mathf.Max(front, w.transform.localPosition.z);
                    back = Mathf.Min(back, w.transform.localPosition.z);
                }
                float v = body.forwardSpeed * (1 - 0.5f * dt) + torque / body.mass * dt;
                float stop = brake / body.mass * dt;
                v = Mathf.Abs(v) <= stop ? 0 : v - Mathf.Sign(v) * stop;
                body.forwardSpeed = v;
                float wheelbase = Mathf.Max(1, front - back);
                go.transform.rotation = Quaternion.Euler(0, v * dt * Mathf.Tan(steer * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg, 0) * go.transform.rotation;
                go.transform.position += go.transform.forward * v * dt;
                body.velocity = go.transform.forward * v;
                foreach (WheelCollider w in wheels) w.roll = Mathf.Repeat(w.roll + v * dt / w.radius * Mathf.Rad2Deg, 360);
            }
        }
    }
}
