// Stand-in for the Unity engine's SceneManager: scenes are built in code by builders the host registers
// under the scene names; LoadScene swaps scenes at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, next;

        public static Scene GetActiveScene() { return new Scene { name = active ?? "" }; }

        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            next = sceneName;
        }

        #region Host
        public static void RegisterScene(string name, Action build) { builders[name] = build; }
        #endregion

        // End of frame: the old scene's objects go (DontDestroyOnLoad ones stay), the builder makes the new
        // one, then its scripts wake.
        internal static void LoadPending()
        {
            if (next == null) return;
            string name = next;
            next = null;
            foreach (GameObject go in FrameLoop.objects.ToArray())
                if (go.transform.parent == null && !go.keep) FrameLoop.DestroyNow(go);
            active = name;
            FrameLoop.building++;
            try { builders[name](); }
            finally { FrameLoop.building--; }
            FrameLoop.Flush();
        }

        internal static void Reset() { active = next = null; }
    }
}
