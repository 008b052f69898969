// Stand-in for the Unity engine: ParticleSystem (main, emission and collision modules as views over the
// system's own settings; MinMaxCurve, MinMaxGradient, EmitParams), ParticleCollisionEvent and
// ParticlePhysicsExtensions. Nothing is drawn or simulated: a system keeps its settings, its playing state,
// what was emitted (counts and the last EmitParams) and the collision events the host queued
// (Host.QueueParticleCollision, delivered by Physics2D.Step). It does not play on awake by itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_StartSize = 1f;
        MinMaxCurve m_StartLifetime = 5f;
        MinMaxCurve m_StartSpeed = 5f;
        float m_Duration = 5f;
        bool m_Loop = true;
        bool m_EmissionEnabled = true;
        MinMaxCurve m_RateOverTime = 10f;
        bool m_CollisionEnabled;
        LayerMask m_CollidesWith = AllLayers;
        const int AllLayers = ~0;

        [NonSerialized] bool playing;
        [NonSerialized] int m_ParticleCount;
        [NonSerialized] int m_EmittedCount;
        [NonSerialized] int m_LastEmitCount;
        [NonSerialized] EmitParams m_LastEmitParams;

        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        // Particles emitted since the last Clear (the stand-in does not age them).
        public int particleCount => m_ParticleCount;
        // Stand-in extras for the host: every particle ever emitted, and the last Emit call's count and parameters
        // (default parameters for Emit(int)).
        public int emittedCount => m_EmittedCount;
        public int lastEmitCount => m_LastEmitCount;
        public EmitParams lastEmitParams => m_LastEmitParams;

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

        public void Clear(bool withChildren = true)
        {
            m_ParticleCount = 0;
            if (withChildren) ForEachChild(ps => ps.Clear(false));
        }

        public void Emit(int count) => Emitted(default, count);

        public void Emit(EmitParams emitParams, int count) => Emitted(emitParams, count);

        void Emitted(EmitParams emitParams, int count)
        {
            if (count <= 0) return;
            m_ParticleCount += count;
            m_EmittedCount += count;
            m_LastEmitCount = count;
            m_LastEmitParams = emitParams;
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
            public MinMaxCurve startSize { get => ps.m_StartSize; set => ps.m_StartSize = value; }
            public float startSizeMultiplier { get => ps.m_StartSize.constant; set => ps.m_StartSize.constant = value; }
            public MinMaxCurve startLifetime { get => ps.m_StartLifetime; set => ps.m_StartLifetime = value; }
            public MinMaxCurve startSpeed { get => ps.m_StartSpeed; set => ps.m_StartSpeed = value; }
            public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
            public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.m_EmissionEnabled; set => ps.m_EmissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => ps.m_RateOverTime; set => ps.m_RateOverTime = value; }
            public float rateOverTimeMultiplier { get => ps.m_RateOverTime.constant; set => ps.m_RateOverTime.constant = value; }
        }

        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get => ps.m_CollisionEnabled; set => ps.m_CollisionEnabled = value; }
            public LayerMask collidesWith { get => ps.m_CollidesWith; set => ps.m_CollidesWith = value; }
        }

        // Constant curves only: constant is the upper constant, as in Unity.
        [Serializable]
        public struct MinMaxCurve
        {
            float m_ConstantMin;
            float m_ConstantMax;

            public MinMaxCurve(float constant) { m_ConstantMin = m_ConstantMax = constant; }
            public MinMaxCurve(float min, float max) { m_ConstantMin = min; m_ConstantMax = max; }

            public float constant { get => m_ConstantMax; set => m_ConstantMax = value; }
            public float constantMin { get => m_ConstantMin; set => m_ConstantMin = value; }
            public float constantMax { get => m_ConstantMax; set => m_ConstantMax = value; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }

            public Color color { get; set; }
            public Gradient gradient { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct EmitParams
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startSize { get; set; }
            public float startLifetime { get; set; }
            public Color32 startColor { get; set; }
            public float rotation { get; set; }
            public bool applyShapeToPosition { get; set; }
        }
    }

    public struct ParticleCollisionEvent
    {
        internal ParticleCollisionEvent(Component colliderComponent, Vector3 intersection, Vector3 normal, Vector3 velocity)
        {
            this.colliderComponent = colliderComponent;
            this.intersection = intersection;
            this.normal = normal;
            this.velocity = velocity;
        }

        public Component colliderComponent { get; }
        public Vector3 intersection { get; }
        public Vector3 normal { get; }
        public Vector3 velocity { get; }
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
            var center = collider != null ? (Vector3)collider.worldCenter : go.transform.position;
            var dir = (center - ps.transform.position).normalized;
            var point = collider != null ? center - dir * collider.worldRadius : center;
            var velocity = dir * ps.main.startSpeed.constant;
            for (int i = 0; i < count; i++)
                collisionEvents.Add(new ParticleCollisionEvent(hit, point, -dir, velocity));
            return count;
        }
    }
}
