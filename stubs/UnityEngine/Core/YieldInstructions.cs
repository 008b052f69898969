// Stand-in for the Unity engine: what a coroutine can yield (null = next frame, WaitForSeconds in scaled time,
// WaitForSecondsRealtime, WaitUntil, a Coroutine, a nested IEnumerator, an AsyncOperation) and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal bool m_Done;
        internal List<Coroutine> m_Waiters;

        internal Coroutine() { }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_Until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                // The wait is timed against the host's unscaled frame time, with a tolerance of
                // PlayerLoop.Epsilon. Unity reads Time.realtimeSinceStartup, the real clock,
                // instead.
                if (m_Until < 0) m_Until = Time.s_UnscaledTime + waitTime;
                if (Time.s_UnscaledTime + PlayerLoop.Epsilon < m_Until) return true;
                m_Until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>A scene load in progress: progress stops at 0.9 while allowSceneActivation is false.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
