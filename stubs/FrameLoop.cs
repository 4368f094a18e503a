// Stand-in for the Unity player's main loop (the one entry point that is not Unity's): FrameLoop.Step runs
// one frame of 1/60 s - Awake/Start, Update, coroutines, animation events, Spine, triggers, OnGUI,
// end-of-frame destroys and a pending scene load. Also Unity's Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup;
        internal static int frameCount;
    }

    public static class FrameLoop
    {
        internal const float FrameTime = 1f / 60f;
        // Exceptions thrown by the game's scripts during frames: logged, as Unity does, and kept for tests.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(int frame, Action act)> timers = new List<(int, Action)>();
        internal static int building;
        static double now;

        #region Host
        // input: a touch the EventSystem delivers this frame (HOST), after Start and before the scripts' Update.
        public static void Step(Action input = null)
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            now += FrameTime;
            Time.time = (float)now;
            Time.realtimeSinceStartup += FrameTime;
            Flush();
            foreach (var t in timers.ToArray())
                if (t.frame <= Time.frameCount) { timers.Remove(t); Guard(t.act); }

            var live = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.on && b.awoken) live.Add(b);
            foreach (MonoBehaviour b in live)
                if (b && !b.started && b.isActiveAndEnabled) { b.started = true; if (Call(b, "Start") is IEnumerator e) b.StartCoroutine(e); }
            if (input != null) Guard(input);
            foreach (MonoBehaviour b in live) if (b && b.started && b.isActiveAndEnabled) Call(b, "Update");

            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done || co.frame == Time.frameCount) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (now + 1e-6 >= co.until) Advance(co);
            }
            routines.RemoveAll(co => co.done);

            Animator.Tick();
            Spine.AnimationState.Tick();
            Physics.Tick();
            GUI.Drawn.Clear();
            foreach (MonoBehaviour b in live) if (b && b.started && b.isActiveAndEnabled) Call(b, "OnGUI");

            foreach (Object o in doomed.ToArray()) DestroyNow(o);
            doomed.Clear();
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        public static void Run(float seconds) { for (int i = Mathf.CeilToInt(seconds / FrameTime - 1e-3f); i > 0 && !Application.QuitRequested; i--) Step(); }

        // Sends OnApplicationPause(paused) to the active scripts, as the player does when the app is
        // sent to the background and back.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", paused);
        }

        // A clean world: every object destroyed (DontDestroyOnLoad ones too), time, input, pending loads,
        // coroutines and the stand-ins' own state cleared. Registered scenes and prefabs stay.
        public static void Reset(bool clearPlayerPrefs = false)
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); pending.Clear(); doomed.Clear(); routines.Clear(); timers.Clear(); Exceptions.Clear();
            building = 0; now = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.frameCount = 0;
            Input.Reset();
            Screen.Reset();
            Application.QuitRequested = false;
            SceneManagement.SceneManager.Reset();
            Animator.Reset(); Spine.AnimationState.Reset(); Physics.Reset();
            Advertisements.Advertisement.Reset(); Store.AppStore.Reset(); Social.Reset(); LocalNotification.Reset();
            if (clearPlayerPrefs) PlayerPrefs.DeleteAll();
        }
        #endregion

        #region Timers
        // Runs an action at the start of the next frame (the stand-ins' asynchronous answers).
        internal static void Later(Action act) { timers.Add((Time.frameCount + 1, act)); }
        #endregion

        #region Lifecycle
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Calls a script method by name whatever its access, the most derived first, as Unity does.
        internal static object Call(Component c, string name, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name, args.Length), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= args.Length) { m = mi; break; }
                methods[(type, name, args.Length)] = m;
            }
            if (m == null) return null;
            object[] a = new object[m.GetParameters().Length];
            Array.Copy(args, a, a.Length);
            try { return m.Invoke(c, a); }
            catch (TargetInvocationException e) { Fail(e); return null; }
        }

        // Runs host or stand-in code that calls into scripts (also by reflection): an exception is logged
        // and kept, as for the scripts' own methods.
        public static void Guard(Action act) { try { act(); } catch (Exception e) { Fail(e); } }
        static void Fail(Exception e)
        {
            if (e is TargetInvocationException t) e = t.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Created(Component c)
        {
            if (c is Behaviour b && !c.go.asset && c.go.activeInHierarchy) WakeSoon(b);
        }

        // A new clone: Awake for its active scripts (after the build when a scene is being built).
        internal static void Arrive(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            foreach (Behaviour b in Below(root.transform, new List<Behaviour>())) WakeSoon(b);
        }

        internal static void Flush()
        {
            while (pending.Count > 0)
            {
                var list = pending.ToArray();
                pending.Clear();
                foreach (Behaviour b in list) if (b && !b.go.asset && b.go.activeInHierarchy) Wake(b);
            }
        }

        // Awake now, or after the build when a scene or prefab is being built.
        static void WakeSoon(Behaviour b) { if (building > 0) pending.Add(b); else Wake(b); }

        static void Wake(Behaviour b)
        {
            if (b.awoken || !b) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b && b.on && b.go.activeInHierarchy) b.Enabled();
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.asset) return;
            foreach (Behaviour b in Below(go.transform, new List<Behaviour>()))
            {
                if (nowActive) { if (!b.awoken) WakeSoon(b); else if (b.on) b.Enabled(); }
                else if (b is MonoBehaviour m) StopRoutines(m);
            }
        }

        // The scripts of an object and of its children that are active themselves.
        static List<Behaviour> Below(Transform t, List<Behaviour> list)
        {
            list.AddRange(t.go.GetComponents<Behaviour>());
            foreach (Transform c in t.children) if (c.go.active) Below(c, list);
            return list;
        }
        #endregion

        #region Destroy
        internal static void DestroyLater(Object o) { if (!doomed.Contains(o)) doomed.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                Transform t = go.transform;
                if (t.up != null) t.up.children.Remove(t);
                t.up = null;
                objects.Remove(go);
                go.transform.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.awoken)
                {
                    if (b is MonoBehaviour m) StopRoutines(m);
                    Call(b, "OnDestroy");
                }
                c.go.components.Remove(c);
            }
            o.destroyed = true;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time (the scripts yield
        // nothing else).
        static void Advance(Coroutine co)
        {
            co.frame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { co.done = true; Fail(e); return; }
            if (co.done) return;
            if (!more) { co.done = true; return; }
            co.until = co.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
        }
        #endregion
    }
}
