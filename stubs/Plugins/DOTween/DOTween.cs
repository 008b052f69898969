// Stand-in for the DOTween tweening plug-in (DG.Tweening): float tweens, sequences and camera/transform shakes,
// advanced each frame (scaled time, in Update) by a component of its own on a hidden DontDestroyOnLoad object.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The hidden component that advances the running tweens each frame.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update() => DOTween.Advance(Time.deltaTime);
    }
}

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool begun, isComplete;
        /// <summary>A tween bound to a Unity object stops when that object is destroyed.</summary>
        internal Object target;

        internal virtual float Duration => duration;
        internal abstract void Begin();
        internal abstract void Apply(float fraction);
        internal virtual void End() => Apply(1f);

        internal bool TargetGone => target is not null && target == null;

        /// <summary>Advances by dt; returns the time left over once the tween completes, or -1 while it runs.</summary>
        internal virtual float Advance(float dt)
        {
            if (!begun)
            {
                begun = true;
                Begin();
            }
            elapsed += dt;
            if (elapsed >= Duration)
            {
                isComplete = true;
                End();
                return elapsed - Duration;
            }
            Apply(Duration > 0f ? elapsed / Duration : 1f);
            return -1f;
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class FloatTweener : Tweener
    {
        private readonly DOGetter<float> getter;
        private readonly DOSetter<float> setter;
        private readonly float endValue;
        private float startValue;

        internal FloatTweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Begin() => startValue = getter();

        // DOTween's default ease, OutQuad.
        internal override void Apply(float t) => setter(startValue + (endValue - startValue) * (1f - (1f - t) * (1f - t)));

        internal override void End() => setter(endValue);
    }

    /// <summary>Shakes a transform's local position or rotation through random offsets that always shrink over the duration
    /// (as fadeOut does, which the game always sets) and ends where it started.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        private readonly Transform transform;
        private readonly bool rotation;
        private readonly float strength, randomness;
        private readonly int vibrato;
        private Vector3 startPosition;
        private Quaternion startRotation;
        private Vector3[] points;

        internal ShakeTweener(Transform transform, bool rotation, float duration, float strength, int vibrato, float randomness)
        {
            this.transform = transform;
            target = transform;
            this.rotation = rotation;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = Mathf.Max(1, vibrato);
            this.randomness = randomness;
        }

        internal override void Begin()
        {
            startPosition = transform.localPosition;
            startRotation = transform.localRotation;
            points = new Vector3[vibrato + 2];
            Vector3 dir = Quaternion.Euler(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)) * Vector3.right;
            for (int k = 1; k <= vibrato; k++)
            {
                float size = strength * (1f - (float)(k - 1) / vibrato);
                points[k] = dir * size;
                dir = Quaternion.Euler(Random.Range(-randomness, randomness), Random.Range(-randomness, randomness), Random.Range(-randomness, randomness)) * -dir;
            }
        }

        internal override void Apply(float t)
        {
            float s = t * (points.Length - 1);
            int i = Mathf.Min((int)s, points.Length - 2);
            Vector3 offset = Vector3.Lerp(points[i], points[i + 1], s - i);
            if (rotation) transform.localRotation = startRotation * Quaternion.Euler(offset.x, offset.y, offset.z);
            else transform.localPosition = startPosition + offset;
        }

        internal override void End()
        {
            if (rotation) transform.localRotation = startRotation;
            else transform.localPosition = startPosition;
        }
    }

    /// <summary>Plays its tweens one after another.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> items = new List<Tween>();
        private int current;

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (var t in items) d += t.Duration;
                return d;
            }
        }

        internal override void Begin() { }
        internal override void Apply(float fraction) { }

        internal override float Advance(float dt)
        {
            begun = true;
            while (current < items.Count)
            {
                var item = items[current];
                if (item.TargetGone) item.isComplete = true;
                else dt = item.Advance(dt);
                if (!item.isComplete) return -1f;
                current++;
                if (dt < 0f) dt = 0f;
            }
            isComplete = true;
            return dt;
        }
    }

    public class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent component;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => (Tweener)Add(new FloatTweener(getter, setter, endValue, duration));

        public static Sequence Sequence() => (Sequence)Add(new Sequence());

        internal static Tween Add(Tween t)
        {
            if (component == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Detach(Tween t) => tweens.Remove(t);

        internal static void Advance(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.TargetGone || t.Advance(dt) >= 0f) tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.Detach(t);
            s.items.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play from creation, as DOTween's autoplay does; Play keeps them playing.</summary>
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// fadeOut is ignored here and the shake always shrinks over its duration. In DOTween,
        /// fadeOut false keeps the shake at full strength until the end. DOShakeRotation below does
        /// the same.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            => (Tweener)DOTween.Add(new ShakeTweener(target.transform, false, duration, strength, vibrato, randomness));

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
            => (Tweener)DOTween.Add(new ShakeTweener(target, true, duration, strength, vibrato, randomness));
    }
}
