// Stand-in for the Unity engine: Rigidbody2D and ForceMode2D. Plain integration, once a frame in
// Physics2D.Step: Force adds F/m*dt to the velocity at the next step (Unity accumulates forces until the
// simulation runs), Impulse adds F/m at once; torque turns by torque/inertia (radians, shown in degrees).
// The body then moves its transform by velocity*dt and turns it by angularVelocity*dt. No gravity (the game's
// arena has none) and no collision response.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public sealed class Rigidbody2D : Component
    {
        const float Rad2Deg = 57.29578f;

        float m_Mass = 1f;
        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] float m_AngularVelocity;
        [NonSerialized] Vector2 pendingForce;
        [NonSerialized] float pendingTorque;

        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public float angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
        public float mass { get => m_Mass; set => m_Mass = Math.Clamp(value, 0.0001f, 1000000f); }
        public bool isKinematic { get; set; }

        // Unity computes it from the colliders: a disc m*r^2/2 for this body's circle, a unit disc without one.
        public float inertia
        {
            get
            {
                var circle = GetComponent<CircleCollider2D>();
                float r = circle != null && circle.worldRadius > 0f ? circle.worldRadius : 1f;
                return m_Mass * r * r * 0.5f;
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass;
            else pendingForce += force;
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) =>
            AddForce(transform.rotation * relativeForce, mode);

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            var r = position - (Vector2)transform.position;
            AddForce(force, mode);
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque / inertia * Rad2Deg;
            else pendingTorque += torque;
        }

        internal void Simulate(float dt)
        {
            if (!isKinematic)
            {
                m_Velocity += pendingForce / m_Mass * dt;
                m_AngularVelocity += pendingTorque / inertia * Rad2Deg * dt;
            }
            pendingForce = Vector2.zero;
            pendingTorque = 0f;
            var t = transform;
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
                t.position = t.position + new Vector3(m_Velocity.x * dt, m_Velocity.y * dt, 0f);
            if (m_AngularVelocity != 0f)
                t.rotation = Quaternion.Euler(0f, 0f, m_AngularVelocity * dt) * t.rotation;
        }
    }
}
