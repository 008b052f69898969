// Stand-in for the Unity engine: Camera. Nothing is rendered; a camera converts between screen (pixels of
// Screen.width x Screen.height), viewport (0..1) and world points from its transform. The game's cameras are
// orthographic: the view is orthographicSize high on each side of the centre, at the screen's aspect.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (var cam in FindObjectsOfType<Camera>())
                    if (cam != null && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = m_OrthographicSize;
            var local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = m_OrthographicSize;
            if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Vector3 ViewportToScreenPoint(Vector3 position) =>
            new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        // True when the box overlaps what this camera shows (the viewport square).
        internal bool Sees(Bounds b)
        {
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            var lo = b.min; var hi = b.max;
            for (int i = 0; i < 4; i++)
            {
                var v = WorldToViewportPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, b.center.z));
                minX = Math.Min(minX, v.x); maxX = Math.Max(maxX, v.x);
                minY = Math.Min(minY, v.y); maxY = Math.Max(maxY, v.y);
            }
            return maxX >= 0f && minX <= 1f && maxY >= 0f && minY <= 1f;
        }
    }
}
