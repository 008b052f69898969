// Stand-in for the Unity engine: Collider2D, CircleCollider2D and Collision2D. Shapes are circles centred on
// their object; a plain Collider2D is a point (the game's colliders are circles). Physics2D uses them.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector2 worldCenter => transform.position;

        internal virtual float worldRadius => 0f;

        internal bool isActiveCollider => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class CircleCollider2D : Collider2D
    {
        float m_Radius = 0.5f;

        public float radius { set => m_Radius = Math.Max(value, 0f); }

        internal override float worldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }
    }
}
