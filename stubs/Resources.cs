// Stand-in for the Unity engine's Resources: prefabs the host registers under their paths, and a blank
// placeholder sprite for any sprite path (the art is not here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static Object Load(string path) { return prefabs.TryGetValue(path, out GameObject go) ? go : null; }
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                if (!sprites.TryGetValue(path, out Sprite s)) sprites[path] = s = new Sprite(path);
                return s as T;
            }
            return Load(path) as T;
        }

        #region Host
        // Makes the object build() makes a prefab under path: it leaves the scene and gets no lifecycle (the
        // Awake pending from its build is dropped).
        public static void Register(string path, Func<GameObject> build)
        {
            GameObject prefab;
            FrameLoop.building++;
            try { prefab = build(); } finally { FrameLoop.building--; }
            foreach (Transform t in prefab.GetComponentsInChildren<Transform>()) { t.go.asset = true; FrameLoop.objects.Remove(t.go); }
            prefabs[path] = prefab;
        }
        #endregion
    }
}
