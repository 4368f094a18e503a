// Stand-in for the Unity engine's Animator (records the state played and, for clip events the host
// registers on it, calls those methods on its object after their time, as animation events do), and for
// AudioSource and ParticleSystem, which keep their state and sound or show nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        // The clip events of this animator: state -> (seconds into the clip, method name).
        List<(string state, float time, string method)> events = new List<(string, float, string)>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly List<(Animator a, int frame, string method)> due = new List<(Animator, int, string)>();
        // The state last played (the default state until Play is called).
        public string CurrentState { get; private set; }
        // The state entered whenever the animator becomes active; the host sets it.
        public string DefaultState;

        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            due.RemoveAll(d => ReferenceEquals(d.a, this));
            foreach (var e in events)
                if (e.state == stateName) due.Add((this, Time.frameCount + Mathf.Max(1, Mathf.RoundToInt(e.time / FrameLoop.FrameTime)), e.method));
        }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }

        #region Host
        // Registers an animation event: "method" is called on this object's scripts "time" seconds after
        // "state" starts playing.
        public void AddClipEvent(string state, float time, string method) { events.Add((state, time, method)); }
        #endregion

        internal override void Enabled() { if (DefaultState != null) Play(DefaultState); }

        internal static void Tick()
        {
            foreach (var d in due.ToArray())
            {
                if (d.frame > Time.frameCount) continue;
                due.Remove(d);
                if (d.a && d.a.isActiveAndEnabled) d.a.gameObject.SendMessage(d.method);
            }
        }
        internal static void Reset() { due.Clear(); }
    }

    public sealed class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
