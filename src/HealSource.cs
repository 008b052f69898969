using System;
using UnityEngine;

public class HealSource : MonoBehaviour, IDamageable, IColorable
{
    /* Vars */

    // Serialized
    public Color color; //Color bounded
    [HideInInspector]
    public float colorKey; //How does it affect the other arcs's color
    public float healRate; //Rate applied to the player
    public float healthContained; // Duration of the beam
    public ParticleSystem heal; //Cosmetic beam
    public float damageTakeRatio; //How much of damage will be taken thy player
    public float forceMagnitude; //How fast it goes toward the player
    public float minDistance; //Minimum distance that pushes it out of the player
    public float backForce; //How fast it goes outward the player

    //Readonly
    [HideInInspector]
    public bool isEmpty;
    SpriteRenderer sr;
    Rigidbody2D rb;
    bool isDropping;
    bool isDroppingContinuous;
    /// <summary>
    /// Stays true until MakeDamageable runs invulnerabilityTime seconds after Start, so TakeDamage
    /// has no effect before then.
    /// </summary>
    private bool isInvincible = true; //Starting invincible because the spawner spawns the enemy inside the player, for unkown reasons
    private const float invulnerabilityTime = 2;
    float initialHealthContained;
    float initialHealRateVFX;
    Color gray;

    /* Properties */
    public virtual bool HasColor { get { return true; } }
    public float healthContainedPurcent { get { return healthContained / initialHealthContained; } }

    /* Methods */
    void Start()
    {
        initialHealthContained = healthContained;
        // The initial emission rate is stored before any change to the heal beam.
        initialHealRateVFX = heal.emission.rateOverTimeMultiplier;
        gray = ColorManager.GetRandomGrayTone();
        // Unlike Hazard, a color is always bound in Start, which overwrites any color set through
        // Colorize before Start.
        color = ColorManager.BindRandomColor(out colorKey);
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(UnityEngine.Random.insideUnitCircle * forceMagnitude);
        UpdateColor();

        Invoke("MakeDamageable", invulnerabilityTime);
    }
    /// <summary>
    /// Turn off the invincibility of this enemy. To be called after some cosmetic/audio effects
    /// </summary>
    void MakeDamageable()
    {
        isInvincible = false;
    }
    /// <summary>
    /// Update the color from the last modification from either color to gray tones depending on HealthPurcent
    /// </summary>
    void UpdateColor()
    {
        sr.color = Color.Lerp(color, gray, 1 - healthContainedPurcent);
        heal.ChangeColor(sr.color);
    }
    void Update()
    {        
        heal.transform.LookAt2D(Common.playerController.transform.position, 90);
        UpdateColor();

        // Destroy only happens at the end of the frame, so the rest of this Update still runs once
        // after emptying.
        if (healthContainedPurcent <= 0)
        {
            isEmpty = true;
            heal.Stop();
            Common.genericHazardDeathVFX.ChangeColor(color);
            Common.genericHazardDeathVFX.EmitAt(6, transform.position);
            Destroy(gameObject);
        }

        var distToPlayer = Vector2.Distance(Common.playerController.transform.position, transform.position);
        if (distToPlayer <  minDistance)
        {
            // The push is scaled by the raw offset, so it gets weaker as the source nears the
            // player's center.
            rb.AddForce((transform.position - Common.playerController.transform.position) * backForce * Time.deltaTime);
        }

        if (isDroppingContinuous)
        {
            healthContained -= healRate * Time.deltaTime;
            //Heal
            Common.player2Controller.HealNearArcs(healRate, colorKey);
        }
    }
    void LateUpdate()
    {
        // Heal beam cosmetic shutdown
        if (heal.isPlaying && !isDropping && !isDroppingContinuous)
        {
            heal.Stop();
        }

        // isDropping has to be renewed by a DropHealth call every frame; otherwise LateUpdate
        // stops the beam on the next frame.
        isDropping = false;
    }
    /// <summary>
    /// Drop health; Updates 'healthContained' when called.
    /// </summary>
    public void DropHealth()
    {
        if (heal.isStopped)
        {
            heal.Play();
        }

        isDropping = true;
        // Drains per frame, so DropHealth is meant to be called every frame while the beam is
        // held.
        healthContained -= healRate * Time.deltaTime;
        //Heal
        Common.playerController.HealNearArcs(healRate, colorKey);
    }
    /// <summary>
    /// Special method called when the player uses the missile weapon.
    /// Continuously drops helathContained for a given time parameter.
    /// </summary>
    /// <param name="t">Time for how long the health will be dropped.
    /// Can be less, when player destroy this object (Built in: source destroyed when empty)</param>
    public void DropHealthMissile(float t)
    {
        if (heal.isStopped)
        {
            heal.Play();
        }

        isDroppingContinuous = true;
        // A repeated missile hit replaces the pending stop, so the continuous drain lasts t
        // seconds from the latest hit.
        CancelInvoke("StopHealContinuous");
        Invoke("StopHealContinuous", t);
        healthContained -= healRate * Time.deltaTime;
        //Heal
        Common.player2Controller.HealNearArcs(healRate, colorKey);
    }
    /// <summary>
    /// Take damage; Updates 'healthContained'
    /// Destroyed by a bullet, IDamageable loop.
    /// </summary>
    /// <param name="damage">Amount of damage to be taken</param>
    public void TakeDamage(float damage)
    {
        if (!isInvincible)
        {
            // The damage is scaled by damageTakeRatio. Example: 10 damage with a ratio of 0.5
            // removes 5.
            healthContained -= damage * damageTakeRatio;
        }
    }
    public void HealDamage(float heal)
    {
        /* Take life from the player breaks game design*/
    }
    /// <summary>
    /// Colorize the hazard by binding both a color and a key
    /// </summary>
    /// <param name="c">Color of the hazard</param>
    /// <param name="key">Color key of the hazard</param>
    public void Colorize(Color c, float key)
    {
        color = c;
        colorKey = key;
    }
    void StopHealContinuous()
    {
        isDroppingContinuous = false;
    }
}
