// Stand-in for the Unity engine's physics: each collider is an axis-aligned box from its object's
// position and scale; rigidbodies keep a velocity that moves their object each frame. Collisions
// and triggers are not simulated: the host delivers them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;

        /// <summary>
        /// There is no mass: force times frame length is added straight to velocity, as if the mass
        /// were 1, while Unity divides a force by the body's mass.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * Engine.FrameLength;
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(transform.rotation * force);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            velocity += force * Engine.FrameLength;
        }
    }

    /// <summary>Pulls its rigidbody back to where the joint was added.</summary>
    public class SpringJoint : Component
    {
        public float spring = 10;
        internal Vector3? anchor;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
    }

    public struct ContactPoint2D
    {
        public Vector2 point, normal;

        public ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider, ContactPoint2D contact)
        {
            this.collider = collider;
            contacts = new[] { contact };
        }

        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get { return collider.GetComponent<Rigidbody2D>(); } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public ContactPoint2D[] contacts { get; }
    }

    public static class Physics
    {
        const int IgnoreRaycast = 2;

        // Entry distance of a ray into a box, or -1.
        internal static float Enter(Vector3 origin, Vector3 dir, Vector3 center, Vector3 size, out int axis)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float c = i == 0 ? center.x : i == 1 ? center.y : center.z;
                float h = System.Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
                if (System.Math.Abs(d) < 1e-9f)
                {
                    if (o < c - h || o > c + h)
                        return -1;
                    continue;
                }
                float t1 = (c - h - o) / d, t2 = (c + h - o) / d;
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = System.Math.Min(far, t2);
            }
            return near > far || far < 0 ? -1 : System.Math.Max(near, 0);
        }

        internal static IEnumerable<T> Colliders<T>() where T : Component
        {
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy && go.layer != IgnoreRaycast)
                    foreach (Component c in go.components)
                        if (c is T t && (c is Collider c3 ? c3.enabled : ((Behaviour)c).enabled))
                            yield return t;
        }

        /// <summary>
        /// A ray starting inside a box hits it at distance 0, because Enter clamps the entry to 0,
        /// while Unity's Raycast does not report colliders the ray starts inside.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Colliders<Collider>())
            {
                float d = Enter(ray.origin, ray.direction, c.transform.position, c.transform.lossyScale, out _);
                if (d >= 0 && d < hit.distance)
                    hit = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
            }
            return hit.collider != null;
        }

        /// <summary>
        /// No gravity acts on either kind of body here, whereas in Unity both fall under gravity by
        /// default.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Objects())
                if (go.activeInHierarchy)
                {
                    Rigidbody body = go.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        SpringJoint joint = go.GetComponent<SpringJoint>();
                        if (joint != null)
                        {
                            joint.anchor = joint.anchor ?? go.transform.position;
                            body.velocity += (joint.anchor.Value - go.transform.position) * joint.spring * dt;
                        }
                        body.velocity *= Mathf.Max(0, 1 - body.drag * dt);
                        go.transform.position += body.velocity * dt;
                    }
                    Rigidbody2D body2D = go.GetComponent<Rigidbody2D>();
                    if (body2D != null)
                        go.transform.position += (Vector3)(body2D.velocity * dt);
                }
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius)
        {
            foreach (Collider2D c in Physics.Colliders<Collider2D>())
            {
                Vector3 p = c.transform.position, s = c.transform.lossyScale;
                float dx = System.Math.Max(System.Math.Abs(point.x - p.x) - System.Math.Abs(s.x) / 2, 0);
                float dy = System.Math.Max(System.Math.Abs(point.y - p.y) - System.Math.Abs(s.y) / 2, 0);
                if (dx * dx + dy * dy <= radius * radius)
                    return c;
            }
            return null;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            // Unlike Unity's RaycastHit2D, this struct has no implicit bool conversion, so a miss
            // shows only as a null collider.
            RaycastHit2D hit = new RaycastHit2D();
            float best = float.PositiveInfinity, length = (end - start).magnitude;
            foreach (Collider2D c in Physics.Colliders<Collider2D>())
            {
                Vector3 s = c.transform.lossyScale;
                float d = Physics.Enter(start, (end - start).normalized, c.transform.position, new Vector3(s.x, s.y, 1), out int axis);
                if (d >= 0 && d <= length && d < best)
                {
                    best = d;
                    Vector2 dir = (end - start).normalized;
                    Vector2 normal = axis == 0 ? new Vector2(-Mathf.Sign(dir.x), 0) : new Vector2(0, -Mathf.Sign(dir.y));
                    hit = new RaycastHit2D { collider = c, point = start + dir * d, normal = normal };
                }
            }
            return hit;
        }
    }
}
