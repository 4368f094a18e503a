// Scene building helpers: create objects, then fill every still-empty reference field of the game's
// scripts with a blank placeholder (a child named after the field), as a scene file would hold them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    /// <summary>
    /// Builds scene objects in code, then fills them as a scene file would. Go records each
    /// parentless object as a root. Fill walks each root's tree, and Prepare gives every empty
    /// public field of each component a value: an empty string, an empty list, or a child
    /// placeholder named after the field. The placeholder comes from Make, which walks it in turn,
    /// so nesting stops after MaxDepth placeholder levels. A type's hook runs once its fields are
    /// set.
    /// </summary>
    public static class Build
    {
        // Array lengths where the code indexes past the default of 3.
        static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase) {
            { "StageBase", 4 }, { "StageAni", 4 }, { "ViewList", 4 }, { "DotList", 4 }, { "lockSprite", 4 }, { "unLockSprite", 4 },
            { "numSprite", 10 }, { "numberList", 4 }, { "numList", 5 }, { "numbers", 4 },
            { "CarList", 12 }, { "BannerList", 2 }, { "SoundSprite", 2 }, { "backgroundEffect", 2 }, { "controller", 2 },
            { "slots", 4 }, { "avatars", 4 }, { "distances", 4 }, { "emotions", 4 }, { "disconnects", 4 }, { "meMarks", 4 }, { "items", 4 },
        };
        /// <summary>
        /// Depth grows only through Make, so at depth 5 strings and lists are still filled but no
        /// new placeholder objects or array elements are made.
        /// </summary>
        const int MaxDepth = 5;
        // What a script needs beside its fields (its animation clips, companions), run once it is filled.
        public static readonly Dictionary<Type, Action<Component>> Hooks = new Dictionary<Type, Action<Component>>();

        /// <summary>
        /// Parentless objects made since the last Fill. Fill walks only these and what lies under
        /// them, and `done` keeps it from preparing any component twice.
        /// </summary>
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<Component> done = new HashSet<Component>();

        public static GameObject Go(string name, Transform parent = null, params Type[] types)
        {
            var g = new GameObject(name, types);
            // With a parent the object keeps its local values under it; without one it waits as a
            // root for the next Fill.
            if (parent != null) g.transform.SetParent(parent, false); else roots.Add(g);
            return g;
        }

        public static T Add<T>(string name, Transform parent = null, params Type[] more) where T : Component
        {
            GameObject g = Go(name, parent, more);
            // If the listed types already put a T on the object, that one is returned rather than
            // a second being added.
            return g.GetComponent<T>() ?? g.AddComponent<T>();
        }

        public static GameObject At(this GameObject g, float x, float y, float z = 0) { g.transform.localPosition = new Vector3(x, y, z); return g; }

        public static BoxCollider2D Box(string name, Transform parent, float x, float y, float w, float h, string tag = "Untagged")
        {
            GameObject g = Go(name, parent, typeof(BoxCollider2D)).At(x, y);
            g.tag = tag;
            BoxCollider2D b = g.GetComponent<BoxCollider2D>();
            b.size = new Vector2(w, h);
            return b;
        }

        // Animation events: method called "time" seconds after the state starts (state = default: played when activated).
        public static Animator Clip(Component c, string state, bool isDefault, params (float time, string method)[] events)
        {
            // An existing Animator is reused, so several Clip calls on one object put their states
            // on the same Animator.
            Animator a = c.GetComponent<Animator>() ?? c.gameObject.AddComponent<Animator>();
            if (isDefault) a.DefaultState = state;
            foreach (var e in events) a.AddClipEvent(state, e.time, e.method);
            return a;
        }

        /// <summary>Fills the objects made since the last Fill (their roots and everything under them).</summary>
        public static void Fill()
        {
            // The roots are copied before the walk, and the finally clears both sets even if a
            // hook throws, so the next Fill starts fresh.
            try { foreach (GameObject g in roots.ToArray()) Walk(g, 0); }
            finally { roots.Clear(); done.Clear(); }
        }

        static void Walk(GameObject g, int depth)
        {
            var kids = new List<Transform>();
            // Children are listed before filling, so placeholders added now are not walked again
            // here; Make walks them itself.
            foreach (Transform t in g.transform) kids.Add(t);
            foreach (Component c in g.GetComponents<Component>()) Prepare(c, depth);
            foreach (Transform t in kids) Walk(t.gameObject, depth);
        }

        static void Prepare(Component c, int depth)
        {
            if (!done.Add(c)) return;
            Type type = c.GetType();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                Type ft = f.FieldType;
                object v = f.GetValue(c);
                // An engine object counts as set when it converts to true, and any other non-null
                // value (a boxed number too) counts as set.
                if (v is Object o ? o : v != null) continue;
                bool deeper = depth < MaxDepth;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray)
                {
                    Type e = ft.GetElementType();
                    // For example, a Sprite[] named numSprite gets 10 elements, numSprite0 to
                    // numSprite9, and an unlisted name gets 3. Element types that can't be filled,
                    // or the depth cap, give an empty array.
                    int n = Fillable(e) && deeper ? (Lengths.TryGetValue(f.Name, out int l) ? l : 3) : 0;
                    Array a = Array.CreateInstance(e, n);
                    for (int i = 0; i < n; i++) a.SetValue(Make(e, f.Name + i, c.transform, depth + 1), i);
                    f.SetValue(c, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                else if (Fillable(ft) && deeper) f.SetValue(c, Make(ft, f.Name, c.transform, depth + 1));
            }
            // Runs after the fields are filled, so the hook can use their placeholders.
            if (Hooks.TryGetValue(type, out Action<Component> hook)) hook(c);
        }

        static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(Sprite) || typeof(Component).IsAssignableFrom(t);
        }

        static object Make(Type t, string name, Transform parent, int depth)
        {
            if (t == typeof(Sprite)) return Resources.Load<Sprite>(name);
            GameObject g = Go(name, parent, typeof(RectTransform));
            object made = g;
            if (t == typeof(GameObject)) g.AddComponent<Image>();
            else if (typeof(Transform).IsAssignableFrom(t)) made = g.transform;
            else
            {
                if (t.IsAbstract) t = Array.Find(t.Assembly.GetTypes(), s => t.IsAssignableFrom(s) && !s.IsAbstract);
                made = g.AddComponent(t);
            }
            Walk(g, depth);
            return made;
        }
    }
}
