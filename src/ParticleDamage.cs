/*
 * Applies damage and knockback from a particle system's collisions, and updates static flags and
 * counters on Boss1, Bomb and Supernova. Unity calls OnParticleCollision once per object hit.
 * Damage and force scale with the number of collision events, and also with deltaTime when
 * overTime is set. Targets on the EnemyShield layer take damage reduced by enemyShieldRatio
 * instead. OnDisable ends a burst: it sets Supernova.hasPlayerDodged and clears the per-burst
 * counters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// DOTween
using DG.Tweening;

// UGUI
using UnityEngine.UI;

public class ParticleDamage : MonoBehaviour
{
    public float damage;
    public float enemyShieldRatio;
		
    public float force;
    public bool overTime; // Are particles the ones doing damage to the target or are they "dots" that occur over time
    private ParticleSystem ps;

    /// <summary>
    /// Reused buffer that GetCollisionEvents refills on each call, so no list is allocated per
    /// collision.
    /// </summary>
    private List<ParticleCollisionEvent> collisionEvents = new List<ParticleCollisionEvent>();

    /// <summary>
    /// Starts at 1 and is put back to 1 by ResetBombChain one second after the latest bomb hit.
    /// </summary>
    private int bombChainCount = 1;
    private int objectCollidedCount = 0;

    private bool hasDamagedPlayer;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void OnParticleCollision(GameObject other)
    {
        // The layer name and IDamageable below come from the first event's collider, not from
        // other.
        int eventCount = ps.GetCollisionEvents(other, collisionEvents);

        string collidedObjectLayerName = LayerMask.LayerToName(collisionEvents[0].colliderComponent.gameObject.layer);
        var target = collisionEvents[0].colliderComponent.gameObject.GetComponent<IDamageable>();

        if (target != null)
        {
            if (collidedObjectLayerName != "EnemyShield")
            {
                // Example: damage 10 with three events and overTime on at a deltaTime of 0.02
                // gives 10 * 3 * 0.02 = 0.6; with overTime off it is 30.
                target.TakeDamage(damage * eventCount * (overTime ? Time.deltaTime : 1));
                
                if (collidedObjectLayerName == "Player")
                {
                    hasDamagedPlayer = true;

                    if (!Boss1.playerHasTookDMGFromMegaLaser && ps.name == "MegaColorBeam")
                    {
                        var arc = collisionEvents[0].colliderComponent.gameObject.GetComponent<ColorArc>();
                        // The flag is only set while the hit ColorArc still has health left.
                        if (arc.health > 0) Boss1.playerHasTookDMGFromMegaLaser = true;
                    }
                }

                objectCollidedCount++;
                if (ps.name == "Explosion")
                {
                    Bomb.maxObjectCollidedExplosionCount = Mathf.Max(Bomb.maxObjectCollidedExplosionCount, objectCollidedCount);

                    if (other.name.Contains("Bomb"))
                    {
                        bombChainCount++;
                        Bomb.maxBombChainCount = Mathf.Max(bombChainCount, Bomb.maxBombChainCount);
                        // CancelInvoke drops any pending reset, so each bomb hit restarts the
                        // one-second chain window.
                        CancelInvoke();
                        Invoke("ResetBombChain", 1);	
                    }
                    else
                    {
                        if (!Bomb.hasKilledBlackHole && other.name.Contains("BlackHole"))
                        {
                            var blackHole = collisionEvents[0].colliderComponent.gameObject.GetComponent<HBlackHole>();
                            if (blackHole.health <= 0) Bomb.hasKilledBlackHole = true;
                        }
                    }
                }
            }
            else
            {
                target.TakeDamage(damage * enemyShieldRatio * eventCount * (overTime ? Time.deltaTime : 1));
            }
        }

        var rb = other.GetComponent<Rigidbody2D>();
        if (rb)
        {
            // The direction runs from this emitter to the hit object and is normalized, so the
            // push does not depend on distance.
            Vector2 v = (other.transform.position - transform.position);
            v = v.normalized;
            rb.AddForce(v * force * eventCount * (overTime ? Time.deltaTime : 1));
        }
    }
	
	private void OnDisable()
	{
        if (!ps) return;

        // Every instance with a particle system writes this on disable, so only a FireSpears burst
        // that never hit the Player leaves it true.
        Supernova.hasPlayerDodged = !hasDamagedPlayer && ps.name == "FireSpears";

        hasDamagedPlayer = false;
        objectCollidedCount = 0;
	}

    /// <summary>
    /// Invoked by name from OnParticleCollision.
    /// </summary>
    private void ResetBombChain()
    {
        bombChainCount = 1;
    }
}
