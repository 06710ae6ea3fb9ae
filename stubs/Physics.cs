// Stand-in for Unity's physics (Rigidbody, colliders, Physics step and queries, Collision, ContactPoint,
// LayerMask, joints): a plain step and box-bounds queries, no contact solving; the host sends the
// collision messages. Written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        static Vector3 Change(Vector3 f, ForceMode mode, float mass)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return f / mass * dt;
                case ForceMode.Acceleration: return f * dt;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode, mass);
        }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // In Force and Impulse modes the torque is divided by mass here, while Unity divides
            // it by the body's inertia tensor, so spin rates differ from Unity's.
            if (!isKinematic) angularVelocity += Change(torque, mode, mass);
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(rotation * torque, mode);
        public void AddForceAtPosition(Vector3 force, Vector3 at, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(at - position, force), mode);
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= 1f / (1f + drag * dt);
            position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            // Angular velocity is never damped here, while Unity's Rigidbody applies angularDrag,
            // which is 0.05 by default.
            if (turn > 0) rotation = Quaternion.AngleAxis(turn, angularVelocity) * rotation;
        }
    }

    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        /// <summary>World-space axis-aligned bounds: centre and half size.</summary>
        internal abstract (Vector3 center, Vector3 extents) Bounds();
        protected Vector3 Scale => new Vector3(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y), Mathf.Abs(transform.lossyScale.z));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3, Vector3) Bounds()
        {
            Vector3 s = Scale;
            return (transform.TransformPoint(center), Vector3.one * radius * Math.Max(s.x, Math.Max(s.y, s.z)));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box's rotation is ignored and its extents stay on the world axes, unlike Unity's
        /// BoxCollider, which is an oriented box.
        /// </summary>
        internal override (Vector3, Vector3) Bounds() => (transform.TransformPoint(center), Vector3.Scale(size / 2, Scale));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>0, 1, 2: the axis the capsule runs along (X, Y, Z).</summary>
        public int direction = 1;
        internal override (Vector3, Vector3) Bounds()
        {
            var e = Vector3.one * radius;
            float h = Math.Max(radius, height / 2);
            if (direction == 0) e.x = h; else if (direction == 1) e.y = h; else e.z = h;
            return (transform.TransformPoint(center), Vector3.Scale(e, Scale));
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        /// <summary>Unity's built-in layer names; -1 for a layer the project does not define.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
    }

    /// <summary>Built by the host, as the engine would: the other object, its body, the impulse, the contacts.</summary>
    public class Collision
    {
        public GameObject gameObject { get; }
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
        public Transform transform => gameObject.transform;
        public Vector3 impulse { get; }
        public ContactPoint[] contacts { get; }
        public Collision(GameObject other, Vector3 impulse = default, params ContactPoint[] contacts)
        {
            gameObject = other;
            this.impulse = impulse;
            this.contacts = contacts.Length > 0 ? contacts : new[] { new ContactPoint(other.transform.position, Vector3.up) };
        }
        public ContactPoint GetContact(int index) => contacts[index];
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>One step for every body that is not kinematic.</summary>
        public static void Simulate(float step)
        {
            foreach (var rb in Engine.objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
                rb.Step(step);
        }

        static IEnumerable<Collider> Colliders(int mask) => Engine.objects.Where(g => g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// The default mask of -1 takes in the Ignore Raycast layer, whereas Unity's Raycast and
        /// SphereCast default to DefaultRaycastLayers, which leaves that layer out.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Cast(origin, 0, direction, out hitInfo, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Cast(origin, radius, direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest entry of the ray into a box grown by the radius; as in the engine, a
        /// collider that the cast starts inside is not detected.</summary>
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int mask)
        {
            hit = default;
            hit.distance = float.PositiveInfinity;
            Vector3 d = direction.normalized;
            foreach (var c in Colliders(mask))
            {
                var (center, ext) = c.Bounds();
                ext += Vector3.one * radius;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(origin, axis), dir = Get(d, axis), lo = Get(center, axis) - Get(ext, axis), hi = Get(center, axis) + Get(ext, axis);
                    if (Math.Abs(dir) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; normal = Vector3.zero; Set(ref normal, axis, dir > 0 ? -1 : 1); }
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || near < 0) continue;
                if (near <= maxDistance && near < hit.distance)
                    hit = new RaycastHit { distance = near, point = origin + d * near - normal * radius, normal = normal, collider = c };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Colliders(layerMask).Where(c =>
            {
                var (center, ext) = c.Bounds();
                Vector3 q = position - center;
                var nearest = new Vector3(Mathf.Clamp(q.x, -ext.x, ext.x), Mathf.Clamp(q.y, -ext.y, ext.y), Mathf.Clamp(q.z, -ext.z, ext.z));
                return (q - nearest).sqrMagnitude <= radius * radius;
            }).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1) => OverlapSphere(position, radius, layerMask).Length > 0;

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        static void Set(ref Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
        }
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    /// <summary>
    /// Joints here only hold their settings: Simulate steps each body on its own and never reads
    /// them, so connected bodies are not held together as Unity's joints would hold them.
    /// </summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public bool enableCollision;
    }

    public class HingeJoint : Joint
    {
        public JointSpring spring;
    }

    public class CharacterJoint : Joint { }
}
