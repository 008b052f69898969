/*
 * A Bolt that can be shot down: damage lowers its health, and when health reaches zero, or when
 * the bolt touches anything but its ignored object, it explodes into small bolts.
 */
using System;
using UnityEngine;

public class MegaPlasmaBolt : Bolt, IDamageable
{
    public GameObject smallPlasmaBoltPrefab;
    public int smallPlasmaBoltCount;

    public float health;

    bool isDead;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        // Checked every frame, so a death caused by damage lands on the next Update.
        if (health <= 0)
        {
            Death();
        }
    }

    protected override void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider except ignore ends the bolt; only a Player also takes damage, shakes the
        // screen and sets Boss2's flag.
        if (other.gameObject != ignore)
        {
            if (other.tag == "Player")
            {
                ColorArc arc = other.gameObject.GetComponent<ColorArc>();
                arc.TakeDamage(damage);
                Common.playerController.ShakeDamage(damage);

                Boss2.playerHasTookDMGFromMegaPlasma = true;
            }
            Death();
        }
    }

    public void Death()
    {
        // Destroy waits for the frame's end, so a second hit or the Update check must not burst it again.
        if (isDead) return;
        isDead = true;
        // Explostion VFX
        Common.explosionVFX.ChangeColor(color);
        Common.explosionVFX.EmitAt(7, transform.position);

        // Spawns smallPlasmaBoltCount bolts facing random angles, each tinted with this bolt's
        // color.
        for (int i = 0; i < smallPlasmaBoltCount; i++)
        {
            GameObject sb = Instantiate(smallPlasmaBoltPrefab,transform.position,Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
            sb.GetComponent<SpriteRenderer>().color = color;
        }

        Destroy(gameObject);
    }

    public void TakeDamage(float damage)
    {
        health -= damage;
    }

    /// <summary>
    /// Heal requests are ignored.
    /// </summary>
    public void HealDamage(float heal)
    {
        return;
    }
}
