// Stand-in for the Unity engine: UnityEngine.UI.Slider (a left-to-right horizontal slider).
using System;
using UnityEngine.Events;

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

        /// <summary>Clamped to the slider's range (0..1); a change invokes onValueChanged with the new value.</summary>
        public virtual float value { get => m_Value; set => Set(value); }

        public SliderEvent onValueChanged => m_OnValueChanged;

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }
}
