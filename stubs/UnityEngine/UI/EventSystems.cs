// Stand-in for the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, event data,
// the move handler, ExecuteEvents). There is no input module: the game's scripts (and the host)
// send moves with ExecuteEvents, and a Selectable moves the selection as Unity's automatic navigation does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        GameObject m_CurrentSelected;

        /// <summary>The first enabled EventSystem, as in Unity.</summary>
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null || !s.isActiveAndEnabled);
                return s_Systems.Count > 0 ? s_Systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public void SetSelectedGameObject(GameObject selected) => m_CurrentSelected = selected;

        protected virtual void OnEnable()
        {
            if (!s_Systems.Contains(this)) s_Systems.Add(this);
        }

        protected virtual void OnDisable() => s_Systems.Remove(this);
    }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        /// <summary>Setting it sets the selection of this data's EventSystem.</summary>
        public GameObject selectedObject
        {
            set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value); }
        }
    }

    public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { moveDir = MoveDirection.None; }

        public MoveDirection moveDir { get; set; }
    }

    public interface IEventSystemHandler { }

    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static T Validate<T>(BaseEventData data) where T : class
        {
            if (data is T t) return t;
            throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data?.GetType(), typeof(T)));
        }

        public static EventFunction<IMoveHandler> moveHandler { get; } = (h, e) => h.OnMove(Validate<AxisEventData>(e));

        /// <summary>
        /// Calls functor on every component of an active target that implements T (Behaviours only
        /// while enabled); a handler's exception is logged and the others still run. True if any handled it.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = new List<T>();
            foreach (var c in target.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogError(e.ToString()); }
            }
            return handlers.Count > 0;
        }
    }
}
