// Stand-in for the Unity engine: Renderer, SpriteRenderer, LineRenderer and TrailRenderer. Nothing is drawn;
// they keep what the scripts set. isVisible is true while the renderer is on, its object active and its
// bounds inside the main camera's view. Without sprite art, a renderer's bounds are a unit square scaled by
// the object's lossyScale.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_Material;
        [NonSerialized] bool ownsMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // A renderer without an assigned material gets a blank one of its own (Unity's default material).
        public Material sharedMaterial
        {
            get => m_Material ??= new Material { name = "Default-Material" };
            set { m_Material = value; ownsMaterial = false; }
        }

        // The first read copies the shared material for this renderer alone, as Unity does.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    var source = sharedMaterial;
                    m_Material = new Material(source) { name = source.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return m_Material;
            }
        }

        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }

        public bool isVisible
        {
            get
            {
                if (!m_Enabled || !gameObject.activeInHierarchy) return false;
                var cam = Camera.main;
                return cam != null && cam.Sees(bounds);
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = { Vector3.zero, Vector3.forward };

        public float widthMultiplier { get; set; } = 1f;

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public sealed class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        // The stand-in draws no trail, so there are no points to drop.
        public void Clear() { }
    }
}
