// Stand-in for the Unity engine: Component, Behaviour (enabled, sending OnEnable/OnDisable) and MonoBehaviour
// (coroutines and Invoke by method name; the messages themselves are sent by the player loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb) PlayerLoop.Refresh(mb);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_EnabledSent;
        internal Messages m_Messages;
        internal List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal List<(string name, double due, MethodInfo method)> m_Invokes = new List<(string, double, MethodInfo)>();

        /// <summary>Runs routine now up to its first yield, then from the player loop; stops when the object is deactivated.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = this };
            c.m_Stack.Push(routine);
            m_Coroutines.Add(c);
            PlayerLoop.Advance(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_Coroutines.ToArray()) c.Stop();
        }

        /// <summary>Calls the parameterless method methodName after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            var m = Messages.Find(GetType(), methodName, 0);
            if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else if (!m_Destroyed) m_Invokes.Add((methodName, Time.s_Time + time, m));
        }

        public bool IsInvoking(string methodName) => m_Invokes.Exists(i => i.name == methodName);
        public void CancelInvoke() => m_Invokes.Clear();
        public void CancelInvoke(string methodName) => m_Invokes.RemoveAll(i => i.name == methodName);
    }
}
