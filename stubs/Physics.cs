// Stand-in for Unity's physics, rendering, animation and navigation: plain boxes, colours and straight walks.
namespace UnityEngine
{
    // Moved by the engine each fixed step; no gravity, a mass of 1.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal HashSet<Collider> touching = new();

        public void AddForce(Vector3 force) => velocity += force * Time.fixedDeltaTime;
    }

    // A box of this size around its transform.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        static float[] A(Vector3 v) => new[] { v.x, v.y, v.z };

        internal bool Overlaps(Collider o)
        {
            float[] p = A(transform.position - o.transform.position), s = A(size + o.size);
            return Enumerable.Range(0, 3).All(i => Math.Abs(p[i]) < s[i] / 2);
        }

        // Distance along the ray to the box, or -1.
        internal float Hit(Ray r)
        {
            float[] o = A(r.origin), d = A(r.direction), p = A(transform.position), s = A(size);
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float a = (p[i] - s[i] / 2 - o[i]) / d[i], b = (p[i] + s[i] / 2 - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far ? near : -1;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { collider = Engine.Live<Collider>().Where(c => c.Hit(ray) >= 0).MinBy(c => c.Hit(ray)) };
            return hitInfo.collider != null;
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    // Two materials, as the drone models have; a copy gets its own.
    public class MeshRenderer : Component
    {
        public Material[] materials = { new Material(), new Material() };
        public Material material => materials[0];
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name} plays {name}");
    }
}

namespace UnityEngine.AI
{
    // Walks straight to its destination.
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 destination;

        public Vector3 nextPosition { set => transform.position = destination = value; }
        public void SetDestination(Vector3 target) => destination = target;

        void Update()
        {
            var d = destination - transform.position;
            float step = 3.5f * Time.deltaTime;
            transform.position += d.magnitude <= step ? d : d.normalized * step;
        }
    }
}
