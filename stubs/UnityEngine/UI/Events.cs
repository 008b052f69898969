// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>).
// Listeners run in the order added; Invoke runs the listeners present when it starts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }

        protected Delegate[] Calls() => m_Calls.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke()
        {
            foreach (var c in Calls()) ((UnityAction)c)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (var c in Calls()) ((UnityAction<T0>)c)(arg0);
        }
    }
}
