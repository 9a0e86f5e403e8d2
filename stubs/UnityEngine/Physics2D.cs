// Stands in for Unity's 2D physics: axis-aligned boxes only, used for mouse picking and collision stay/exit.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Finds the collider under a point and sends collision stay and exit messages between
    /// axis-aligned boxes; Dispatch keeps the pairs it saw on its last call in a shared set, which
    /// Reset empties.
    /// </summary>
    public class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;

        internal virtual bool Box(out Vector2 min, out Vector2 max) { min = max = Vector2.zero; return false; }

        internal bool Contains(Vector2 p)
        {
            return Box(out var min, out var max) && p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        // The box in world space: centered on position, scaled by the world scale.
        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            // Rotation is not applied here, unlike Unity, where the box turns with its transform.
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position;
            var half = new Vector2(Mathf.Abs(m_Size.x * scale.x) / 2, Mathf.Abs(m_Size.y * scale.y) / 2);
            min = (Vector2)center - half;
            max = (Vector2)center + half;
            return true;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct Ray
    {
        public Vector3 origin;

        public Ray(Vector3 origin) { this.origin = origin; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Reset() { touching.Clear(); }

        /// <summary>
        /// Only the ray's origin is used and distance is ignored, unlike Unity, which follows the
        /// ray's direction up to that distance and returns the first hit.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity)
        {
            return new RaycastHit2D { collider = ColliderAt(ray.origin) };
        }

        // The active, enabled collider holding the point that is nearest the camera (lowest z); of
        // those at the same depth, the last created.
        internal static Collider2D ColliderAt(Vector2 point)
        {
            var objects = Engine.Objects;
            Collider2D hit = null;
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                if (!objects[i].activeInHierarchy) continue;
                foreach (var c in objects[i].components)
                    if (c is Collider2D col && col.enabled && col.Contains(point) && (hit == null || col.transform.position.z < hit.transform.position.z)) hit = col;
            }
            return hit;
        }

        // Sends OnCollisionStay2D for every overlapping pair each frame, and OnCollisionExit2D once a pair stops.
        internal static void Dispatch()
        {
            // Unlike Unity, no OnCollisionEnter2D is ever sent, and the messages need no
            // Rigidbody2D.
            var boxes = Engine.Find<BoxCollider2D>().FindAll(b => b.enabled && b.gameObject.activeInHierarchy);
            var listening = boxes.FindAll(Listens);
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (var a in listening)
                foreach (var b in boxes)
                {
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if (!now.Add(pair)) continue;
                    Send(pair.Item1, pair.Item2, "OnCollisionStay2D");
                    Send(pair.Item2, pair.Item1, "OnCollisionStay2D");
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)))
                {
                    Send(a, b, "OnCollisionExit2D");
                    Send(b, a, "OnCollisionExit2D");
                }
            touching = now;
        }

        static bool Listens(BoxCollider2D box)
        {
            foreach (var c in box.gameObject.components)
                if (c is MonoBehaviour mb && (Engine.HasMethod(mb, "OnCollisionStay2D", 1) || Engine.HasMethod(mb, "OnCollisionExit2D", 1)))
                    return true;
            return false;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            a.Box(out var amin, out var amax);
            b.Box(out var bmin, out var bmax);
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to.destroyed || to.gameObject.destroyed) return;
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.isOn) Engine.Call(mb, message, new Collision2D(other));
        }
    }
}
