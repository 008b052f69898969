// Stand-in for the Unity engine: CanvasGroup. Keeps the group's alpha (0..1) and interactable flag; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha { get => m_Alpha; set => m_Alpha = Math.Clamp(value, 0f, 1f); }
        public bool interactable { get; set; } = true;
    }
}
