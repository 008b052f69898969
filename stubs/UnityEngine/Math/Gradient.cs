// Stand-in for the Unity engine: UnityEngine.Gradient with GradientColorKey and GradientAlphaKey
// (colour and alpha keys evaluated separately, blended linearly between keys).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            // Unity accepts at most eight colour keys and eight alpha keys; this stub takes any
            // number.
            set => m_ColorKeys = Sorted(value, k => k.time);
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set => m_AlphaKeys = Sorted(value, k => k.time);
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var copy = (T[])(keys ?? Array.Empty<T>()).Clone();
            var order = new int[copy.Length];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            Array.Sort(order, (i, j) => time(copy[i]) != time(copy[j]) ? time(copy[i]).CompareTo(time(copy[j])) : i.CompareTo(j));
            var result = new T[copy.Length];
            for (int i = 0; i < order.Length; i++) result[i] = copy[order[i]];
            return result;
        }

        /// <summary>
        /// This stub always blends linearly between keys; Unity's GradientMode.Fixed, which holds
        /// each key's colour up to that key, has no counterpart here.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = m_ColorKeys.Length == 0 ? Color.white : Blend(m_ColorKeys, k => k.time, k => k.color, time);
            c.a = m_AlphaKeys.Length == 0 ? 1f : Blend(m_AlphaKeys, k => k.time, k => new Color(k.alpha, 0f, 0f, 0f), time).r;
            return c;
        }

        Color Blend<T>(T[] keys, Func<T, float> time, Func<T, Color> color, float t)
        {
            if (t <= time(keys[0])) return color(keys[0]);
            for (int i = 1; i < keys.Length; i++)
            {
                float t1 = time(keys[i]);
                if (t > t1) continue;
                float t0 = time(keys[i - 1]);
                return Color.LerpUnclamped(color(keys[i - 1]), color(keys[i]), t1 > t0 ? (t - t0) / (t1 - t0) : 1f);
            }
            return color(keys[keys.Length - 1]);
        }
    }
}
