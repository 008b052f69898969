// Stand-in for the Unity engine: ParticleSystem (main, emission and collision modules as views over the
// system's own settings; MinMaxCurve, MinMaxGradient, EmitParams), ParticleCollisionEvent and
// ParticlePhysicsExtensions. Nothing is drawn or simulated: a system keeps its settings, its playing state,
// what was emitted (counts) and the collision events the host queued (Host.QueueParticleCollision,
// delivered by Physics2D.Step). It does not play on awake by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_StartSize = 1f;
        MinMaxCurve m_RateOverTime = 10f;
        LayerMask m_CollidesWith = AllLayers;
        const int AllLayers = ~0;

        [NonSerialized] bool playing;
        [NonSerialized] int m_EmittedCount;
        [NonSerialized] int m_LastEmitCount;

        public bool isPlaying => playing;
        public bool isStopped => !playing;
        // Stand-in extras for the host: every particle ever emitted, and the last Emit call's count.
        public int emittedCount => m_EmittedCount;
        public int lastEmitCount => m_LastEmitCount;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public CollisionModule collision => new CollisionModule(this);

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            if (gameObject.activeInHierarchy) playing = true;
            if (withChildren) ForEachChild(ps => ps.Play(false));
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) ForEachChild(ps => ps.Stop(false));
        }

        public void Emit(int count) => Emitted(count);

        public void Emit(EmitParams emitParams, int count) => Emitted(count);

        void Emitted(int count)
        {
            if (count <= 0) return;
            m_EmittedCount += count;
            m_LastEmitCount = count;
        }

        void ForEachChild(Action<ParticleSystem> action) => ForEachBelow(transform, action);

        static void ForEachBelow(Transform parent, Action<ParticleSystem> action)
        {
            foreach (Transform child in parent)
            {
                var ps = child.GetComponent<ParticleSystem>();
                if (ps != null) action(ps);
                ForEachBelow(child, action);
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public MinMaxGradient startColor { get => ps.m_StartColor; set => ps.m_StartColor = value; }
            public MinMaxCurve startSize => ps.m_StartSize;
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public float rateOverTimeMultiplier => ps.m_RateOverTime.constant;
        }

        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }

            public LayerMask collidesWith { get => ps.m_CollidesWith; set => ps.m_CollidesWith = value; }
        }

        // Constant curves only.
        [Serializable]
        public struct MinMaxCurve
        {
            float m_ConstantMax;

            public MinMaxCurve(float constant) { m_ConstantMax = constant; }

            public float constant => m_ConstantMax;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }
    }

    public struct ParticleCollisionEvent
    {
        internal ParticleCollisionEvent(Component colliderComponent)
        {
            this.colliderComponent = colliderComponent;
        }

        public Component colliderComponent { get; }
    }

    public static class ParticlePhysicsExtensions
    {
        // The events of the collisions the host queued for this system and object, delivered on the last physics step.
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            int count = Physics2D.ParticleCollisionCount(ps, go);
            if (count == 0) return 0;
            var collider = go.GetComponent<Collider2D>();
            Component hit = collider != null ? collider : go.transform;
            for (int i = 0; i < count; i++)
                collisionEvents.Add(new ParticleCollisionEvent(hit));
            return count;
        }
    }
}
