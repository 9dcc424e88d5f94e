// Stand-in for the Unity engine: plain physics. Colliders are boxes along the world axes, bodies fall,
// are pushed and turned, and stop where they would enter a solid collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Steps rigidbodies each fixed step through gravity, force, damping and a per-axis sweep,
    /// sends collision, trigger and particle messages through the player loop, and answers raycasts
    /// against the same boxes. This ForceMode has no Acceleration member, which Unity's has.
    /// </summary>
    public enum ForceMode
    {
        Force, Impulse, VelocityChange
    }

    public enum RigidbodyInterpolation
    {
        None, Interpolate
    }

    public enum CollisionDetectionMode
    {
        Discrete, ContinuousDynamic
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Quaternion r = transform.rotation;
            Vector3 extents = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                var half = new Vector3();
                half[axis] = size[axis] / 2f;
                Vector3 turned = r * half;
                extents += new Vector3(Math.Abs(turned.x), Math.Abs(turned.y), Math.Abs(turned.z));
            }
            Vector3 middle = transform.position + r * center;
            min = middle - extents;
            max = middle + extents;
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;

        /// <summary>
        /// Move returns nothing here, where Unity's returns CollisionFlags, and it moves one axis
        /// at a time with no slope limit or step offset.
        /// </summary>
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            for (int axis = 0; axis < 3; axis++)
            {
                float step = Physics.Sweep(this, axis, motion[axis], out Collider hit);
                isGrounded |= hit && axis == 1 && motion.y < 0;
                Vector3 p = transform.position;
                p[axis] += step;
                transform.position = p;
            }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f, linearDamping, angularDamping = 0.05f;
        public bool useGravity = true, isKinematic;
        /// <summary>
        /// Stored but never read by Physics.Step here, whereas Unity uses interpolation and the
        /// collision detection mode when it moves the body.
        /// </summary>
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 linearVelocity, angularVelocity;
        internal Vector3 force, torque;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        /// <summary>
        /// The transform's position here, whereas Unity derives the centre of mass from the
        /// attached colliders unless it is set, so AddForceAtPosition gives different torques.
        /// </summary>
        public Vector3 worldCenterOfMass => transform.position;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                force += f;
            }
            else
            {
                linearVelocity += mode == ForceMode.Impulse ? f / mass : f;
            }
        }

        // The body turns as a solid of inertia mass × 0.1 about any axis.
        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force)
            {
                torque += t;
            }
            else
            {
                angularVelocity += mode == ForceMode.Impulse ? t / (mass * 0.1f) : t;
            }
        }

        public void AddForceAtPosition(Vector3 f, Vector3 point, ForceMode mode = ForceMode.Force)
        {
            AddForce(f, mode);
            AddTorque(Vector3.Cross(point - worldCenterOfMass, f), mode);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody rigidbody => collider ? collider.attachedRigidbody : null;
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
        public Vector3 intersection;
    }

    public class ParticleSystem : Component
    {
        // While it plays, its particles reach the first solid collider this far along its forward axis.
        public const float Reach = 3f;
        public bool isPlaying;
        internal readonly List<ParticleCollisionEvent> events = new List<ParticleCollisionEvent>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.AddRange(events.Where(e => e.colliderComponent.gameObject == go));
            return collisionEvents.Count;
        }
    }

    public static class Physics
    {
        public const float MaxAngularVelocity = 7f;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(), triggers = new HashSet<(Collider, Collider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (var pair in new[] { (layer1, layer2), (layer2, layer1) })
            {
                if (ignore) ignoredLayers.Add(pair);
                else ignoredLayers.Remove(pair);
            }
        }

        internal static void Reset()
        {
            contacts.Clear();
            triggers.Clear();
        }

        private static bool Overlap(Vector3 min, Vector3 max, Vector3 otherMin, Vector3 otherMax)
        {
            const float skin = 1e-4f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (min[axis] >= otherMax[axis] - skin || max[axis] <= otherMin[axis] + skin)
                {
                    return false;
                }
            }
            return true;
        }

        private static (Collider, Collider) Pair(Collider a, Collider b) => a.id < b.id ? (a, b) : (b, a);

        /// <summary>
        /// The default mask of -1 here includes the Ignore Raycast layer, which Unity's default,
        /// DefaultRaycastLayers, leaves out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Cast(origin, direction, out hit, maxDistance, layerMask, true);

        // A collider that holds the ray's origin is not hit.
        private static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask, bool hitTriggers)
        {
            hit = default;
            direction = direction.normalized;
            foreach (Collider c in PlayerLoop.Active<Collider>())
            {
                if ((!hitTriggers && c.isTrigger) || ((1 << c.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                c.Bounds(out Vector3 min, out Vector3 max);
                float near = 0f, far = hit.collider ? hit.distance : maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    inside &= origin[axis] > min[axis] && origin[axis] < max[axis];
                    if (Math.Abs(direction[axis]) < 1e-8f)
                    {
                        far = origin[axis] < min[axis] || origin[axis] > max[axis] ? -1f : far;
                        continue;
                    }
                    float t1 = (min[axis] - origin[axis]) / direction[axis], t2 = (max[axis] - origin[axis]) / direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    hit = new RaycastHit { collider = c, point = origin + direction * near, distance = near };
                }
            }
            return hit.collider;
        }

        // How far a collider may move along one axis before it enters a solid collider that it was
        // not already inside.
        internal static float Sweep(Collider self, int axis, float delta, out Collider hit)
        {
            hit = null;
            if (delta == 0f)
            {
                return 0f;
            }
            self.Bounds(out Vector3 min, out Vector3 max);
            foreach (Collider other in PlayerLoop.Active<Collider>())
            {
                if (other.isTrigger || other.gameObject == self.gameObject || ignoredLayers.Contains((self.gameObject.layer, other.gameObject.layer)))
                {
                    continue;
                }
                other.Bounds(out Vector3 otherMin, out Vector3 otherMax);
                Vector3 movedMin = min, movedMax = max;
                movedMin[axis] += delta;
                movedMax[axis] += delta;
                if (!Overlap(min, max, otherMin, otherMax) && Overlap(movedMin, movedMax, otherMin, otherMax))
                {
                    delta = delta > 0 ? otherMin[axis] - max[axis] : otherMax[axis] - min[axis];
                    hit = other;
                }
            }
            return delta;
        }

        /// <summary>
        /// There is no friction or bounce here: a blocked body just loses its velocity on that
        /// axis. Only OnCollisionEnter is sent, never the OnCollisionStay or OnCollisionExit that
        /// Unity also sends.
        /// </summary>
        internal static void Step(float dt)
        {
            var touching = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in PlayerLoop.Active<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    body.force = body.torque = Vector3.zero;
                    continue;
                }
                body.linearVelocity += ((body.useGravity ? gravity : Vector3.zero) + body.force / body.mass) * dt;
                body.angularVelocity += body.torque / (body.mass * 0.1f) * dt;
                body.force = body.torque = Vector3.zero;
                body.linearVelocity *= 1f / (1f + dt * body.linearDamping);
                body.angularVelocity *= 1f / (1f + dt * body.angularDamping);
                if (body.angularVelocity.magnitude > MaxAngularVelocity)
                {
                    body.angularVelocity = body.angularVelocity.normalized * MaxAngularVelocity;
                }
                float turn = body.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (turn > 0f)
                {
                    body.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * body.rotation;
                }
                Collider own = body.GetComponent<Collider>();
                for (int axis = 0; axis < 3; axis++)
                {
                    float step = body.linearVelocity[axis] * dt;
                    Collider other = null;
                    if (own)
                    {
                        step = Sweep(own, axis, step, out other);
                    }
                    if (other)
                    {
                        Touch(own, other, body.linearVelocity - (other.attachedRigidbody ? other.attachedRigidbody.linearVelocity : Vector3.zero), touching);
                        Vector3 v = body.linearVelocity;
                        v[axis] = 0f;
                        body.linearVelocity = v;
                    }
                    Vector3 p = body.position;
                    p[axis] += step;
                    body.position = p;
                }
            }
            contacts = touching;
            Triggers();
            foreach (ParticleSystem system in PlayerLoop.Active<ParticleSystem>())
            {
                system.events.Clear();
                if (system.isPlaying && Cast(system.transform.position, system.transform.forward, out RaycastHit hit, ParticleSystem.Reach, -1, false))
                {
                    system.events.Add(new ParticleCollisionEvent { colliderComponent = hit.collider, intersection = hit.point });
                    PlayerLoop.SendAll(system.gameObject, "OnParticleCollision", hit.collider.gameObject);
                }
            }
        }

        // A body that keeps resting on a collider raises OnCollisionEnter only on the first step.
        private static void Touch(Collider a, Collider b, Vector3 relativeVelocity, HashSet<(Collider, Collider)> touching)
        {
            if (!touching.Add(Pair(a, b)) || contacts.Contains(Pair(a, b)))
            {
                return;
            }
            b.Bounds(out Vector3 min, out Vector3 max);
            Vector3 middle = a.transform.position, point = new Vector3();
            for (int axis = 0; axis < 3; axis++)
            {
                point[axis] = Mathf.Clamp(middle[axis], min[axis], max[axis]);
            }
            var contact = new[] { new ContactPoint { point = point } };
            PlayerLoop.SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = relativeVelocity, contacts = contact });
            PlayerLoop.SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = relativeVelocity, contacts = contact });
        }

        /// <summary>
        /// Unlike in Unity, pairs on layers set apart by IgnoreLayerCollision still raise trigger
        /// messages here.
        /// </summary>
        private static void Triggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            List<Collider> all = PlayerLoop.Active<Collider>();
            foreach (Collider a in all)
            {
                foreach (Collider b in all.Where(b => b.id > a.id && (a.isTrigger || b.isTrigger)))
                {
                    a.Bounds(out Vector3 min, out Vector3 max);
                    b.Bounds(out Vector3 otherMin, out Vector3 otherMax);
                    if ((Moves(a) || Moves(b)) && Overlap(min, max, otherMin, otherMax))
                    {
                        string message = triggers.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                        now.Add((a, b));
                        PlayerLoop.SendAll(a.gameObject, message, b);
                        PlayerLoop.SendAll(b.gameObject, message, a);
                    }
                }
            }
            foreach (var (a, b) in triggers.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
            {
                PlayerLoop.SendAll(a.gameObject, "OnTriggerExit", b);
                PlayerLoop.SendAll(b.gameObject, "OnTriggerExit", a);
            }
            triggers = now;
        }

        private static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody;
    }
}
