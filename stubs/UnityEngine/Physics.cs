// Stand-in for the Unity engine: box physics in two separate worlds, 2D and 3D. Every collider is
// its axis-aligned bounding box; rotation plays no part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>Impulse and VelocityChange change the velocity at once, Force and Acceleration over the next step.</summary>
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    /// <summary>What the two kinds of body share in the stand-in.</summary>
    public abstract class BodyBase : Component
    {
        [NonSerialized] internal Vector3 velocityValue, forces;

        internal abstract bool Is2D { get; }
        internal abstract Vector3 Gravity { get; }
        internal abstract int FrozenAxes { get; }
        internal virtual float Drag { get { return 0; } }
        internal virtual bool Collides { get { return true; } }
    }

    public sealed class Rigidbody2D : BodyBase
    {
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        public Vector2 velocity { get { return velocityValue; } set { velocityValue = value; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Impulse goes straight into the velocity and Force into the pending forces, with no
            // mass at all; Unity's Rigidbody2D divides both by its mass.
            if (mode == ForceMode2D.Impulse) velocityValue += (Vector3)force;
            else forces += (Vector3)force;
        }

        internal override bool Is2D { get { return true; } }
        internal override Vector3 Gravity { get { return (Vector3)Physics2D.gravity * gravityScale; } }
        internal override int FrozenAxes { get { return (int)constraints & 3; } }
    }

    public sealed class Rigidbody : BodyBase
    {
        public float drag;
        public RigidbodyConstraints constraints;
        public bool detectCollisions = true;

        public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // With no mass here, Impulse acts as VelocityChange and Force as Acceleration, whereas
            // Unity divides Force and Impulse by the body's mass.
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocityValue += force;
            else forces += force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        internal override bool Is2D { get { return false; } }
        /// <summary>
        /// Gravity is fixed in this stub; Unity takes Physics.gravity and applies it only when
        /// useGravity is set.
        /// </summary>
        internal override Vector3 Gravity { get { return new Vector3(0, -9.81f, 0); } }
        internal override int FrozenAxes { get { return ((int)constraints >> 1) & 7; } }
        internal override float Drag { get { return drag; } }
        internal override bool Collides { get { return detectCollisions; } }
    }

    public sealed class PhysicMaterial
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
    }

    /// <summary>What the two kinds of collider share in the stand-in: a box, center and size.</summary>
    public abstract class ColliderBase : Component
    {
        static int count;
        [NonSerialized] internal readonly int id = ++count;
        public bool isTrigger;
        bool enabledFlag = true;

        /// <summary>As in Unity, a destroyed collider can no longer be switched.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (destroyed) throw new NullReferenceException("The " + GetType().Name + " of " + name + " has been destroyed");
                enabledFlag = value;
            }
        }

        internal abstract bool Is2D { get; }
        internal abstract Vector3 Center { get; }
        internal abstract Vector3 Size { get; }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
                return new Bounds(transform.position + Vector3.Scale(scale, Center), Vector3.Scale(scale, Size));
            }
        }

        /// <summary>The body on this object or the nearest parent, as Unity's attachedRigidbody.</summary>
        internal BodyBase Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    BodyBase body = t.gameObject.components.OfType<BodyBase>().FirstOrDefault(b => b.Is2D == Is2D);
                    if (body != null) return body;
                }
                return null;
            }
        }
    }

    /// <summary>A capsule or a box, as its bounding box.</summary>
    public class Collider : ColliderBase
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public PhysicMaterial material = new PhysicMaterial();

        internal override bool Is2D { get { return false; } }
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 Size { get { return size; } }
    }

    public sealed class BoxCollider : Collider
    {
    }

    /// <summary>
    /// Unity's CapsuleCollider has radius, height and direction, not size; this stub gives it a
    /// box's center and size.
    /// </summary>
    public sealed class CapsuleCollider : Collider
    {
    }

    /// <summary>A capsule or a box, as its bounding box.</summary>
    public class Collider2D : ColliderBase
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal override bool Is2D { get { return true; } }
        internal override Vector3 Center { get { return offset; } }
        internal override Vector3 Size { get { return size; } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    public sealed class CapsuleCollider2D : Collider2D
    {
    }

    public sealed class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public sealed class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>The casts test their shape where it starts: the scripts cast a distance of 0.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// The angle is ignored as well; Unity rotates the box by it.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Bounds box = new Bounds(origin, size);
            return new RaycastHit2D { collider = (Collider2D)World.Query(true, layerMask, b => World.Gap(box, b, 2) < 0) };
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            return new RaycastHit2D { collider = (Collider2D)World.Query(true, layerMask, b => World.Distance(origin, b, 2) < radius) };
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The orientation is ignored; Unity rotates the box by it.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            Bounds box = new Bounds(center, halfExtents * 2);
            return World.Query(false, layerMask, b => World.Gap(box, b, 3) < 0) != null;
        }
    }

    internal static class World
    {
        const float Friction = 0.4f;
        static HashSet<Tuple<ColliderBase, ColliderBase>> contacts = new HashSet<Tuple<ColliderBase, ColliderBase>>();

        internal static void Clear() { contacts.Clear(); }

        static List<ColliderBase> Colliders()
        {
            return Engine.Live().SelectMany(go => go.components.OfType<ColliderBase>())
                .Where(c => c.enabled && (c.Body == null || c.Body.Collides)).ToList();
        }

        internal static ColliderBase Query(bool is2D, int layerMask, Func<Bounds, bool> hits)
        {
            return Colliders().FirstOrDefault(c => c.Is2D == is2D && (layerMask & (1 << c.gameObject.layer)) != 0 && hits(c.bounds));
        }

        /// <summary>The largest gap between two boxes over the first axes: below 0 they overlap.</summary>
        internal static float Gap(Bounds a, Bounds b, int axes)
        {
            float gap = float.MinValue;
            for (int axis = 0; axis < axes; axis++)
                gap = Mathf.Max(gap, Mathf.Max(b.min[axis] - a.max[axis], a.min[axis] - b.max[axis]));
            return gap;
        }

        internal static float Distance(Vector3 point, Bounds box, int axes)
        {
            Vector3 offset = Vector3.zero;
            for (int axis = 0; axis < axes; axis++)
                offset[axis] = point[axis] - Mathf.Clamp(point[axis], box.min[axis], box.max[axis]);
            return offset.magnitude;
        }

        internal static void Step()
        {
            List<ColliderBase> colliders = Colliders();
            // Each collider's body, looked up once for the push-out and the pairs below.
            Dictionary<ColliderBase, BodyBase> bodies = colliders.ToDictionary(c => c, c => c.Body);
            foreach (GameObject go in Engine.Live())
            {
                foreach (BodyBase body in go.components.OfType<BodyBase>().ToArray())
                {
                    float dt = Time.fixedDeltaTime;
                    Vector3 velocity = body.velocityValue + body.Gravity * dt + body.forces * dt;
                    body.forces = Vector3.zero;
                    velocity *= Mathf.Max(0, 1 - body.Drag * dt);
                    for (int axis = 0; axis < 3; axis++)
                        if ((body.FrozenAxes & (1 << axis)) != 0) velocity[axis] = 0;
                    body.velocityValue = velocity;
                    body.transform.position += velocity * dt;
                    if (body.Collides) PushOut(body, colliders, bodies);
                }
                foreach (NavMeshAgent agent in go.components.OfType<NavMeshAgent>().ToArray()) agent.Move();
            }

            HashSet<Tuple<ColliderBase, ColliderBase>> touching = new HashSet<Tuple<ColliderBase, ColliderBase>>();
            foreach (ColliderBase a in colliders)
                foreach (ColliderBase b in colliders)
                    if (a.id < b.id && a.Is2D == b.Is2D && (bodies[a] != null || bodies[b] != null) && bodies[a] != bodies[b]
                        && Gap(a.bounds, b.bounds, a.Is2D ? 2 : 3) <= 1e-3f)
                        touching.Add(Tuple.Create(a, b));
            foreach (Tuple<ColliderBase, ColliderBase> pair in touching) Tell(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (Tuple<ColliderBase, ColliderBase> pair in contacts)
                if (!touching.Contains(pair)) Tell(pair, "Exit");
            contacts = touching;
        }

        /// <summary>Pushes the body's solid colliders out of solid colliders that have no body, along the shallowest axis.</summary>
        static void PushOut(BodyBase body, List<ColliderBase> colliders, Dictionary<ColliderBase, BodyBase> bodies)
        {
            int axes = body.Is2D ? 2 : 3;
            // Two colliders that both have bodies are never pushed apart here, unlike Unity, which
            // also resolves contacts between moving bodies.
            foreach (ColliderBase own in colliders.Where(c => !c.isTrigger && bodies[c] == body))
                foreach (ColliderBase other in colliders.Where(c => !c.isTrigger && c.Is2D == body.Is2D && bodies[c] == null))
                {
                    Bounds a = own.bounds, b = other.bounds;
                    if (Gap(a, b, axes) >= 0) continue;
                    int shallowest = 0;
                    float depth = float.MaxValue, side = 0;
                    for (int axis = 0; axis < axes; axis++)
                    {
                        float push = Mathf.Min(a.max[axis] - b.min[axis], b.max[axis] - a.min[axis]);
                        if (push >= depth) continue;
                        depth = push;
                        shallowest = axis;
                        side = a.center[axis] < b.center[axis] ? -1 : 1;
                    }
                    Vector3 shift = Vector3.zero;
                    shift[shallowest] = depth * side;
                    body.transform.position += shift;
                    Vector3 velocity = body.velocityValue;
                    if (velocity[shallowest] * side >= 0) continue;
                    // Friction: the speed along the surface loses a share of the speed stopped.
                    float stopped = Mathf.Abs(velocity[shallowest]);
                    velocity[shallowest] = 0;
                    for (int axis = 0; axis < axes; axis++)
                        velocity[axis] = velocity[axis] > 0 ? Mathf.Max(0, velocity[axis] - Friction * stopped) : Mathf.Min(0, velocity[axis] + Friction * stopped);
                    body.velocityValue = velocity;
                }
        }

        static void Tell(Tuple<ColliderBase, ColliderBase> pair, string phase)
        {
            bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + (pair.Item1.Is2D ? "2D" : "");
            Deliver(pair.Item1, pair.Item2, message, trigger);
            Deliver(pair.Item2, pair.Item1, message, trigger);
        }

        static void Deliver(ColliderBase to, ColliderBase other, string message, bool trigger)
        {
            if (to.destroyed || other.destroyed) return;
            object argument = trigger ? other : to.Is2D ? new Collision2D { gameObject = other.gameObject } : (object)new Collision { gameObject = other.gameObject };
            // Only scripts on the collider's own object get the message; Unity also sends
            // collision and trigger messages to the object of the attached rigidbody.
            foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(behaviour, message, argument);
        }
    }
}
