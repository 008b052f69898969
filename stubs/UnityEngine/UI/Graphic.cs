// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, RawImage, Text).
// Nothing is drawn. CrossFadeAlpha fades canvasAlpha (Unity's canvasRenderer alpha), not color.a: the
// alpha shown on screen is color.a * canvasAlpha. The fade advances in the Graphic's own Update.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        float m_CanvasAlpha = 1f;
        bool m_Fading;
        float m_FadeFrom, m_FadeTo, m_FadeDuration, m_FadeElapsed;
        bool m_FadeUnscaled;

        public virtual Color color { get => m_Color; set => m_Color = value; }

        /// <summary>Unity gives every Graphic a RectTransform; one is added here if the object has none yet.</summary>
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();

        /// <summary>The alpha that CrossFadeAlpha fades (Unity's canvasRenderer.GetAlpha()); starts at 1.</summary>
        public float canvasAlpha => m_CanvasAlpha;

        /// <summary>
        /// Fades canvasAlpha to alpha over duration seconds (scaled time unless ignoreTimeScale),
        /// replacing a running fade. Immediate when duration is 0 or the object is inactive.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            m_Fading = false;
            if (m_CanvasAlpha == alpha) return;
            if (duration <= 0f || !gameObject.activeInHierarchy) { m_CanvasAlpha = alpha; return; }
            m_FadeFrom = m_CanvasAlpha;
            m_FadeTo = alpha;
            m_FadeDuration = duration;
            m_FadeElapsed = 0f;
            m_FadeUnscaled = ignoreTimeScale;
            m_Fading = true;
        }

        protected virtual void Update()
        {
            if (!m_Fading) return;
            m_FadeElapsed += m_FadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Mathf.Clamp01(m_FadeElapsed / m_FadeDuration);
            m_CanvasAlpha = Mathf.Lerp(m_FadeFrom, m_FadeTo, t);
            if (t >= 1f) m_Fading = false;
        }

        // Unity runs the fade as a coroutine, which stops when the object is deactivated.
        protected virtual void OnDisable() => m_Fading = false;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Rect uvRect { get => m_UVRect; set => m_UVRect = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = string.Empty;

        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }
}
