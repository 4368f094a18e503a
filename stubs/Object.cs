// Stand-in for the Unity engine's Object (the base of everything the engine owns: null when destroyed,
// Instantiate, Destroy, FindObjectOfType) and the attributes scripts put on their fields and classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }
        public HideFlags hideFlags { get; set; }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { bool an = Dead(a), bn = Dead(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Make(original); }
        #endregion

        #region Destroy / find
        public static void Destroy(Object obj) { if (obj) FrameLoop.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { if (obj) FrameLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            // For a child object, this stub marks the root of its hierarchy to be kept, while
            // Unity only logs a warning that DontDestroyOnLoad works for root objects.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are collected, so FindObjectsOfType<GameObject>() comes back empty
            // here and FindObjectOfType<GameObject>() gives null; Unity returns the active
            // GameObjects.
            var list = new List<T>();
            foreach (GameObject go in FrameLoop.objects.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }
        public static T FindObjectOfType<T>() where T : Object { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
        #endregion
    }

    // Instantiate: copies a hierarchy, or a single asset, and re-points references inside it to the copy.
    static class Clone
    {
        internal static Object Make(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset that is not part of a hierarchy gets a shallow MemberwiseClone, so its
                // lists, arrays and other reference fields stay shared with the original. Unity's
                // Instantiate copies the serialized fields of such an asset, so the copy owns its
                // own data.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(srcGo.transform, map);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.transform.position = srcGo.transform.position;
            FrameLoop.Arrive(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(Transform src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.gameObject.name, true);
            go.tag = src.gameObject.tag; go.active = src.gameObject.active;
            map[src.gameObject] = go;
            foreach (Component c in src.gameObject.components)
            {
                Component n = c is Transform ? go.transform : go.Attach(c.GetType(), false);
                if (c is Transform tr) { if (tr is RectTransform && !(go.transform is RectTransform)) n = go.Attach(typeof(RectTransform), false); ((Transform)n).CopyFrom(tr); }
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
                map[c] = n;
            }
            foreach (Transform child in src.children) CopyTree(child, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        internal static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic) continue;
                    list.Add(f);
                }
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) { object v = Value(f.GetValue(src), map); if (v != Skip) f.SetValue(dst, v); }
        }

        static readonly object Skip = new object();
        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            Type type = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = Value(a.GetValue(i), map); n.SetValue(e == Skip ? null : e, i); }
                return n;
            }
            if (v is IList l && type.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (object e in l) { object x = Value(e, map); n.Add(x == Skip ? null : x); }
                return n;
            }
            if (!type.IsDefined(typeof(SerializableAttribute)) || v is IDictionary) return Skip;
            object c = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, c, map);
            return c;
        }
    }
}
