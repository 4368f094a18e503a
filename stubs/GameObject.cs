// Stand-in for the Unity engine's GameObject: name, tag, active state, its components and transform,
// and GameObject.Find over the active objects of the loaded scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep, asset;
        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag and FindGameObjectsWithTag only
        /// compare strings, so an undefined tag simply matches nothing; Unity reports an error for
        /// a tag that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, bool _)
        {
            this.name = name;
            components.Add(new Transform { go = this });
            FrameLoop.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        internal bool activeInHierarchy { get { Transform p = transform.parent; return active && (p == null || p.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) FrameLoop.ActiveChanged(this, !was);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        #region Components
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Attach(componentType, true); }

        internal Component Attach(Type type, bool life)
        {
            if (life) foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) Attach(r.type, life);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            if (c is Transform t)
            {
                if (transform is RectTransform || !(c is RectTransform)) return transform;
                t.Take(transform);
                components[0] = t;
                return t;
            }
            components.Add(c);
            if (life) FrameLoop.Created(c);
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        internal Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        // The components of this object and of everything under it, inactive ones too.
        internal T[] GetComponentsInChildren<T>()
        {
            var l = new List<T>();
            Collect(transform, l);
            return l.ToArray();
        }
        static void Collect<T>(Transform t, List<T> l)
        {
            l.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform c in t.children) Collect(c, l);
        }
        #endregion

        // Calls a method of the object's scripts by name; value, when not null, is its argument.
        internal void SendMessage(string methodName, object value = null)
        {
            // When none of the object's scripts has a method of that name, nothing happens here,
            // while Unity's default SendMessageOptions.RequireReceiver logs an error.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) FrameLoop.Call(c, methodName, value == null ? new object[0] : new[] { value });
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in FrameLoop.objects.ToArray())
            {
                if (!go.activeInHierarchy || go.name != parts[0] || (rooted && go.transform.parent != null)) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return FrameLoop.objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray(); }
    }
}
