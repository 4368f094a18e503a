// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy (parent, children, Find) and
// positions (world = parent's world + local; rotation and scale are kept but not composed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local, euler;
        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get { return local; } set { local = value; } }
        // Rotation is kept as its Euler angles in degrees (0..360), not composed with the parent's.
        public Vector3 eulerAngles { get { return euler; } set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); } }
        public Vector3 position
        {
            get { return up == null ? local : up.position + local; }
            set { local = up == null ? value : value - up.position; }
        }

        #region Hierarchy
        public Transform parent { get { return up; } }
        internal Transform root { get { Transform t = this; while (t.up != null) t = t.up; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this || p == up) return;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            if (up != null) up.children.Remove(this);
            up = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy) FrameLoop.ActiveChanged(go, !was);
        }

        // Finds a child by name or "A/B" path; inactive children count, as in Unity.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform hit = null;
                foreach (Transform c in t.children) if (c.go.name == part) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }
        #endregion

        // A RectTransform taking the place of a plain Transform, or a clone copying the original.
        internal void Take(Transform old)
        {
            CopyFrom(old);
            up = old.up;
            if (up != null) up.children[up.children.IndexOf(old)] = this;
            foreach (Transform c in old.children) { c.up = this; children.Add(c); }
            old.destroyed = true;
        }
        internal virtual void CopyFrom(Transform t) { local = t.local; localScale = t.localScale; euler = t.euler; }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// Unlike Unity, where anchoredPosition is the pivot's offset from the anchors' reference
        /// point and need not match localPosition, this stub makes it simply the x and y of
        /// localPosition, leaving z unchanged when set.
        /// </summary>
        internal Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }
        // The rectangle in local space: the parent's size between the anchors plus sizeDelta; a root
        // (a canvas) takes the screen.
        public Rect rect
        {
            get
            {
                RectTransform p = parent as RectTransform;
                Vector2 area = p != null ? p.rect.size : new Vector2(Screen.width, Screen.height);
                Vector2 size = p != null ? Vector2.Scale(area, anchorMax - anchorMin) + sizeDelta : area;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
        }
    }
}
