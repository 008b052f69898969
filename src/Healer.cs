/*
 * Each frame, after the base enemy update, finds every collider on the enemy layer within range
 * other than itself. Objects whose name does not contain "HealSource" are healed; those whose name
 * does are drained at a fifth of the rate.
 */
using UnityEngine;

public class Healer : Enemy
{
    public float healRate;
    public float range;
    public LayerMask enemyLayer;

    //Heal near enemies
    public override void Update()
    {
        base.Update();
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, range, enemyLayer);
        foreach (var item in colliders)
        {
            if (item.gameObject != gameObject)
            {
                IDamageable 
                    other = item.gameObject.GetComponent<IDamageable>();
                //Heal enemies, De-eal HealSources
                if (!item.gameObject.name.Contains("HealSource"))
                {
                    // Scaled by frame time so healRate is per second: healRate 10 at 0.02 s gives
                    // 0.2 health per frame, while heal sources lose 0.04.
                    other.HealDamage(healRate * Time.deltaTime);
                }
                else
                {
                    other.TakeDamage(healRate * 0.2f * Time.deltaTime);
                }                
            }
        }
    }
}
