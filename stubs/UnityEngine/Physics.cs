// Stand-in for the engine's physics: colliders, rigidbodies, raycasts and overlap events, plain
// (no contacts are resolved).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        /// <summary>
        /// Unity returns -1 for a name with no layer defined; here an unknown name is given the
        /// lowest free layer from 8 up and keeps it, so GetMask never shifts by -1.
        /// </summary>
        public static int NameToLayer(string name)
        {
            if (!Host.layers.TryGetValue(name, out int layer))
            {
                layer = 8;
                while (Host.layers.ContainsValue(layer)) layer++;
                Host.layers[name] = layer;
            }
            return layer;
        }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }

        internal virtual IEnumerable<Vector3> Corners() { yield break; }
        internal virtual float Hit(Vector3 origin, Vector3 dir, out Vector3 normal, out int triangle) { normal = Vector3.zero; triangle = -1; return -1; }

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            foreach (Vector3 p in Corners())
            {
                min = new Vector3(System.MathF.Min(min.x, p.x), System.MathF.Min(min.y, p.y), System.MathF.Min(min.z, p.z));
                max = new Vector3(System.MathF.Max(max.x, p.x), System.MathF.Max(max.y, p.y), System.MathF.Max(max.z, p.z));
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override IEnumerable<Vector3> Corners()
        {
            for (int i = 0; i < 8; i++)
                yield return transform.TransformPoint(Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
        }

        internal override float Hit(Vector3 origin, Vector3 dir, out Vector3 normal, out int triangle)
        {
            normal = Vector3.zero; triangle = -1;
            Vector3 o = transform.InverseTransformPoint(origin);
            Vector3 d = transform.InverseTransformPoint(origin + dir) - transform.InverseTransformPoint(origin);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            float tmin = float.MinValue, tmax = float.MaxValue;
            int axis = -1;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (System.MathF.Abs(os[i]) > hs[i]) inside = false;
                if (System.MathF.Abs(ds[i]) < 1e-9f)
                {
                    if (System.MathF.Abs(os[i]) > hs[i]) return -1;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
            }
            if (inside || axis < 0 || tmin > tmax || tmin < 0) return -1;
            Vector3 n = Vector3.zero;
            if (axis == 0) n.x = -System.MathF.Sign(ds[0]);
            if (axis == 1) n.y = -System.MathF.Sign(ds[1]);
            if (axis == 2) n.z = -System.MathF.Sign(ds[2]);
            normal = (transform.rotation * n).normalized;
            return tmin;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override IEnumerable<Vector3> Corners()
        {
            if (sharedMesh == null) yield break;
            foreach (Vector3 v in sharedMesh.verts) yield return transform.TransformPoint(v);
        }

        internal override float Hit(Vector3 origin, Vector3 dir, out Vector3 normal, out int triangle)
        {
            normal = Vector3.zero; triangle = -1;
            if (sharedMesh == null) return -1;
            float best = -1;
            int[] tris = sharedMesh.triangles;
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = transform.TransformPoint(sharedMesh.verts[tris[i]]);
                Vector3 e1 = transform.TransformPoint(sharedMesh.verts[tris[i + 1]]) - a;
                Vector3 e2 = transform.TransformPoint(sharedMesh.verts[tris[i + 2]]) - a;
                Vector3 p = Vector3.Cross(dir, e2);
                float det = Vector3.Dot(e1, p);
                // Triangles facing away from the ray are hit too, with the normal flipped toward
                // the ray further down; Unity's queries skip back faces by default.
                if (System.MathF.Abs(det) < 1e-9f) continue;
                Vector3 s = origin - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float v = Vector3.Dot(dir, q) / det, t = Vector3.Dot(e2, q) / det;
                if (v < 0 || u + v > 1 || t < 0 || (best >= 0 && t >= best)) continue;
                best = t;
                triangle = i / 3;
                normal = Vector3.Cross(e1, e2).normalized;
                if (Vector3.Dot(normal, dir) > 0) normal = -normal;
            }
            return best;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1;
        public bool useGravity = true, isKinematic, detectCollisions = true;
        Vector3 force, torque;

        Vector3 WorldCenter => transform.TransformPoint(centerOfMass);
        public void AddForce(Vector3 f) => force += f;
        public void AddRelativeForce(float x, float y, float z) => force += transform.rotation * new Vector3(x, y, z);
        public void AddRelativeTorque(float x, float y, float z) => torque += transform.rotation * new Vector3(x, y, z);
        public void AddForceAtPosition(Vector3 f, Vector3 position) { force += f; torque += Vector3.Cross(position - WorldCenter, f); }
        public Vector3 GetPointVelocity(Vector3 point) => velocity + Vector3.Cross(angularVelocity, point - WorldCenter);

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                // Divides torque by mass; Unity uses the body's inertia tensor and by default also
                // applies angular drag, which this stub has none of.
                angularVelocity += torque / mass * dt;
                transform.position += velocity * dt;
                if (angularVelocity.sqrMagnitude > 0)
                    transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
            force = torque = Vector3.zero;
        }
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public int triangleIndex;
        public Collider collider;
        public Transform transform => collider.attachedRigidbody?.transform ?? collider.transform;
    }

    public class Collision
    {
        public Rigidbody rigidbody;
        public Transform transform;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        /// <summary>
        /// Fixed here; Unity's Physics.gravity can be set.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject g in Host.objects)
                if (g.Live && g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is Collider col && col.enabled) list.Add(col);
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c.Hit(origin, dir, out Vector3 normal, out int tri);
                if (d < 0 || d > best) continue;
                best = d;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * d, normal = normal, distance = d, triangleIndex = tri, collider = c };
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>Moves the bodies, then sends enter events for pairs whose world bounds start to overlap.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject g in Host.objects.ToArray())
                if (g.Live && g.activeInHierarchy) g.GetComponent<Rigidbody>()?.Step(dt);

            List<Collider> cols = Colliders();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            var bounds = cols.ConvertAll(c => c.Bounds());
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody a = cols[i].attachedRigidbody, b = cols[j].attachedRigidbody;
                    // Pairs of two kinematic bodies still get collision events here; Unity sends
                    // no collision messages between two kinematic bodies by default.
                    if ((a == null && b == null) || a == b || (a != null && !a.detectCollisions) || (b != null && !b.detectCollisions)) continue;
                    var (amin, amax) = bounds[i];
                    var (bmin, bmax) = bounds[j];
                    // Overlap is tested on axis-aligned world bounds, not on the collider shapes
                    // as in Unity, so rotated boxes or meshes can report contact where Unity would
                    // not.
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    now.Add((cols[i], cols[j]));
                }
            // Only enter messages are sent; Unity also sends Stay and Exit messages for contacts
            // that go on or end.
            foreach (var pair in now)
                if (!touching.Contains(pair)) Enter(pair.Item1, pair.Item2);
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider a, Collider b)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, trigger ? b : Hit(b, a), trigger ? "OnTriggerEnter" : "OnCollisionEnter");
            Send(b, trigger ? a : Hit(a, b), trigger ? "OnTriggerEnter" : "OnCollisionEnter");
        }

        static Collision Hit(Collider other, Collider self)
        {
            Rigidbody rb = other.attachedRigidbody, own = self.attachedRigidbody;
            return new Collision
            {
                rigidbody = rb, transform = rb?.transform ?? other.transform,
                relativeVelocity = (rb?.velocity ?? Vector3.zero) - (own?.velocity ?? Vector3.zero)
            };
        }

        static void Send(Collider to, object arg, string method)
        {
            if (to.destroyed) return;
            Host.SendAll(to.gameObject, method, arg);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) Host.SendAll(rb.gameObject, method, arg);
        }
    }
}
