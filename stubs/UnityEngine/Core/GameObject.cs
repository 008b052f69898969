// Stand-in for the Unity engine: GameObject (components, tag, layer, activation, Find, SendMessage). Every
// GameObject is registered with the player loop when created.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a GameObject's components with its Transform first, registers each new object with
    /// PlayerLoop and hands new MonoBehaviours to it.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_DontDestroy, m_Prefab;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name;
            Attach(m_Transform = new Transform());
            PlayerLoop.objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept; Unity throws when a tag not defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept; Unity accepts only 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        /// <summary>A prefab (asset made by Host.MakePrefab): outside every scene, gets no messages.</summary>
        internal bool isPrefab => m_Transform.root.m_GameObject.m_Prefab;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            PlayerLoop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return m_Transform;
                var rt = new RectTransform();
                m_Transform.MoveTo(rt);
                m_Transform.m_Destroyed = true;
                rt.m_GameObject = this;
                m_Components[0] = m_Transform = rt;
                return rt;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: " + componentType.Name + " cannot be added to " + name + ".");
                return null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb)
            {
                mb.m_Messages = Messages.For(componentType);
                PlayerLoop.behaviours.Add(mb);
                PlayerLoop.Refresh(mb);
            }
            return c;
        }

        void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>Calls methodName (any access, no parameter or one) on every MonoBehaviour of this active object, enabled or not.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    // A missing method is skipped silently; Unity's default SendMessage logs an
                    // error when no receiver exists.
                    var m = Messages.Find(mb.GetType(), methodName, value);
                    if (m != null) PlayerLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
        }

        /// <summary>The first active object in the loaded scenes with this name (or path "a/b", "/root/child").</summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split('/');
            foreach (var go in PlayerLoop.objects)
            {
                if (go.m_Destroyed || go.isPrefab || !go.activeInHierarchy) continue;
                var t = go.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.m_GameObject.m_Name == parts[i]; i--) t = t.m_Parent;
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }
    }
}
