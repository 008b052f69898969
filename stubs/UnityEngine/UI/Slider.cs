// Stand-in for the Unity engine: UnityEngine.UI.Slider (a left-to-right horizontal slider).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }

        /// <summary>Clamped to minValue..maxValue; a change invokes onValueChanged with the new value.</summary>
        public virtual float value { get => m_Value; set => Set(value); }

        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }

        // As in Unity's automatic navigation, left/right step the value by a tenth of the range and
        // up/down move the selection.
        public override Selectable FindSelectableOnLeft() => null;
        public override Selectable FindSelectableOnRight() => null;

        public override void OnMove(AxisEventData eventData)
        {
            float step = (m_MaxValue - m_MinValue) * 0.1f;
            if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Left) Set(m_Value - step);
            else if (IsActive() && IsInteractable() && eventData.moveDir == MoveDirection.Right) Set(m_Value + step);
            else base.OnMove(eventData);
        }
    }
}
