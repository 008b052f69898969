// Stand-in for the Unity engine: the host's part for particle collisions (the rest of Host is in Core and
// Platform). Particles are not simulated, so the host says when a system's particles hit an object.
namespace UnityEngine
{
    public static partial class Host
    {
        // Queues `events` collision events of ps's particles with `other`, delivered on the next physics step
        // (Physics2D.Step, in the next frame with a non-zero Time.deltaTime) if other's layer is in
        // ps.collision.collidesWith: OnParticleCollision(other) goes to ps's object and
        // OnParticleCollision(ps.gameObject) to other, and ps.GetCollisionEvents(other, list) returns the
        // events (several queued for the same pair in one step are merged) until the next step.
        public static void QueueParticleCollision(ParticleSystem ps, GameObject other, int events = 1) =>
            Physics2D.QueueParticleCollision(ps, other, events);
    }
}
