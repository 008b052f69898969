/*
 * Heals whatever IDamageable the particles hit by heal per collision event, but only while this
 * object is on the EnemyProjectile layer. Start caches the ParticleSystem that OnParticleCollision
 * queries for the event count.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleHeal : MonoBehaviour
{
    public float heal;
    private ParticleSystem ps;

	List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();

	// Use this for initialization
	void Start()
	{
        ps = GetComponent<ParticleSystem>();
	}

    void OnParticleCollision(GameObject other)
    {
        int eventCount = ps.GetCollisionEvents(other, collisionEvents);

        if (LayerMask.LayerToName(gameObject.layer) == "EnemyProjectile")
        {
            var target = other.transform.GetComponent<IDamageable>();
            if (target != null)
            {
                target.HealDamage(heal * eventCount);
            }
        }
    }
}
