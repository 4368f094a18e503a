// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (scripts: coroutines and the
// lifecycle methods the frame loop calls by name) and WaitForSeconds.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool on = true, awoken, started;
        public bool enabled
        {
            get { return on; }
            set
            {
                // Switching a component off calls no hook in this stub, unlike Unity, which calls
                // OnDisable.
                if (on == value) return;
                on = value;
                if (value && awoken && go.activeInHierarchy) Enabled();
            }
        }
        internal bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
        // Engine hook: the component became active and enabled (the Animator enters its default state).
        internal virtual void Enabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return FrameLoop.StartRoutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            var routine = FrameLoop.Call(this, methodName) as IEnumerator;
            return routine == null ? null : FrameLoop.StartRoutine(this, routine);
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal bool done;
        internal int frame;
    }
}
