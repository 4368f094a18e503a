// Stand-in for the Unity engine's physics: colliders are axis-aligned boxes at their object's world
// position. Each frame overlapping 2D colliders get OnTriggerEnter2D/OnTriggerExit2D, and Physics.Raycast
// hits the first active collider under the ray's origin (the view is orthographic, looking down z).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Size { get { return Vector2.zero; } }
        internal Rect Box { get { Vector2 c = transform.position, s = Size; return new Rect(c.x - s.x / 2, c.y - s.y / 2, s.x, s.y); } }
        public bool OverlapPoint(Vector2 point) { return Box.Contains(point); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }

    public class Collider : Behaviour { }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 p = c.transform.position;
                // Only the ray origin's x and y are tested against the box. Direction, z, the
                // collider's centre and the object's scale are ignored, and the first match wins
                // rather than the nearest hit as in Unity.
                if (c.enabled && Mathf.Abs(ray.origin.x - p.x) <= c.size.x / 2 && Mathf.Abs(ray.origin.y - p.y) <= c.size.y / 2)
                {
                    hitInfo = new RaycastHit { collider = c };
                    return true;
                }
            }
            return false;
        }

        static bool Overlap(Rect a, Rect b) { return a.x <= b.xMax && b.x <= a.xMax && a.y <= b.yMax && b.y <= a.yMax; }

        internal static void Tick()
        {
            Collider2D[] all = System.Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c => c.enabled);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (all[i].gameObject != all[j].gameObject && Overlap(all[i].Box, all[j].Box)) now.Add((all[i], all[j]));
            foreach (var pair in now) if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter2D");
            foreach (var pair in touching) if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            if (pair.a && pair.a.gameObject.activeInHierarchy) pair.a.gameObject.SendMessage(message, pair.b);
            if (pair.b && pair.b.gameObject.activeInHierarchy) pair.b.gameObject.SendMessage(message, pair.a);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
