// Stand-in for the Unity engine: UnityEngine.UI Selectable (interactable, selection, automatic
// navigation by transform.position), ColorBlock and Button (onClick).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }

        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white };
    }

    public class Selectable : UIBehaviour, IMoveHandler
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }

        /// <summary>interactable, and no enabled CanvasGroup on this object or a parent forbids interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        /// <summary>
        /// The active, interactable Selectable that best lies along dir from this one (Unity's automatic
        /// navigation score: distance along dir over squared distance), or null.
        /// </summary>
        Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = float.NegativeInfinity;
            foreach (var sel in FindObjectsOfType<Selectable>())
            {
                if (sel == this || !sel.IsActive() || !sel.IsInteractable()) continue;
                Vector3 v = sel.transform.position - from;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0f) continue;
                float score = dot / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = sel; }
            }
            return best;
        }

        /// <summary>Moves the event data's selection to the Selectable found in moveDir, if any.</summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            Vector3 dir;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: dir = Vector3.left; break;
                case MoveDirection.Right: dir = Vector3.right; break;
                case MoveDirection.Up: dir = Vector3.up; break;
                case MoveDirection.Down: dir = Vector3.down; break;
                default: return;
            }
            var next = FindSelectable(transform.rotation * dir);
            if (next != null) eventData.selectedObject = next.gameObject;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }
}
