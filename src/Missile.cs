/*
 * A homing missile: it speeds up along its facing, turns toward a fixed target with a turn rate
 * that ramps up, and on its first trigger hit applies an effect chosen by the other object's
 * layer. After a hit it hides, bursts and then deactivates itself, and OnEnable resets it for
 * reuse.
 */
using System;
using System.Linq;
using UnityEngine;

public class Missile : MonoBehaviour, IColorable
{
    public Range velocityRange;
    public Range angularSpeedRange;
    public float accel;
    public float angularAccel;

    public float force;

    public float sineAmp;
    public float sineB;

    public float missileHealMultiplier;

    public GameObject visual;
    public TrailRenderer trail;
    public SpriteRenderer[] colorSprites;
    public ParticleSystem[] colorVFX;
    public ParticleSystem explosionVFX;

    [HideInInspector]
    public Color color;
    [HideInInspector]
    public float key;
    [HideInInspector]
    public Vector2 target;
    [HideInInspector]
    public float damage;
    public Rigidbody2D rb;

    /// <summary>
    /// Progress along angularSpeedRange, raised by angularAccel per second.
    /// </summary>
    float currentAngularPurcent;

    /// <summary>
    /// Lets only the first trigger contact count; a Len contact sets it back.
    /// </summary>
    bool hasCollided;

    void Start()
    {
        Initialize();
    }

    void Initialize()
    {
        // Starts at the minimum speed along the missile's facing.
        rb.velocity = velocityRange.min * transform.right;

        hasCollided = false;
    }

    void Reset()
    {
        rb.velocity = Vector2.zero;

        currentAngularPurcent = 0;

        // Clears the old trail so that a reused missile does not draw a line from where it was
        // last.
        trail.Clear();
    }

    /// <summary>
    /// On the first activation both OnEnable and Start call Initialize; later reactivations rely on
    /// this call alone.
    /// </summary>
    void OnEnable()
    {
        Reset();
        Initialize();
    }

    /// <summary>
    /// Speed eases toward velocityRange.max each frame, always along transform.right, so turning
    /// the transform turns the flight.
    /// </summary>
    void Update()
    {
        // translation
        rb.velocity = Mathf.Lerp(rb.velocity.magnitude,velocityRange.max, Time.deltaTime * accel) * transform.right;

        //rotation of translation
        currentAngularPurcent += Time.deltaTime * angularAccel;
        float angularSpeed = angularSpeedRange.Lerp(currentAngularPurcent);

        // Once the turn rate reaches the top of its range, the missile stops steering and flies
        // straight.
        if (!angularSpeed.FastApproximately(angularSpeedRange.max, 4))
        {
            transform.SmoothLookAt2D(target, angularSpeed);
        }
    }

    void SineMovement()
    {
        transform.rotation *= Quaternion.AngleAxis(sineAmp * Mathf.Sin(Time.time * sineB), Vector3.forward);
    }

	public void Colorize(Color c, float key)
	{
		color = c;
		this.key = key;
		foreach (var item in colorSprites)
		{
            item.color = color;
		}
        foreach (var item in colorVFX)
        {
            item.ChangeColor(color);
        }

        trail.startColor = color;
    }

    public bool HasColor { get { return true; } }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!hasCollided)
        {
            hasCollided = true;

            int otherLayer = other.gameObject.layer;

            // The three hazard layers share one path; non-metallic hazards take damage scaled by
            // color complementarity with the missile's key, and uncolored ones take half.
            if (otherLayer == LayerMask.NameToLayer("Hazard") || otherLayer == LayerMask.NameToLayer("BlackHole")
            || otherLayer == LayerMask.NameToLayer("NonBlockingHazard"))
            {
                Hazard otherHaz = other.gameObject.GetComponent<Hazard>();

                if (!otherHaz.isMetallic)
                {
                    if (otherHaz.HasColor)
                        otherHaz.TakeDamage(damage * ColorManager.ComplementarityRatio(key, otherHaz.colorKey));
                    else
                        otherHaz.TakeDamage(damage * 0.5f);
                }
                else if (!otherHaz.name.Contains("Crystal"))
                {
                    // Metallic hazards are pushed along the missile's heading instead of being
                    // damaged.
                    otherHaz.rb.AddForce(transform.right * force);
                }
                else
                {
                    // A metallic crystal takes the missile's color and stops being metallic, so
                    // later missiles can damage it.
                    otherHaz.Colorize(color, key);
                    otherHaz.isMetallic = false;
                }
                // Hazards named Supernova are pushed on top of any effect above.
                if (otherHaz.name.Contains("Supernova"))
                {
                    otherHaz.rb.AddForce(transform.right * force);
                }
            }
            else if (otherLayer == LayerMask.NameToLayer("Enemy"))
            {
                Enemy otherEnemy = other.gameObject.GetComponent<Enemy>();
                otherEnemy.TakeDamage(damage * ColorManager.ComplementarityRatio(key, otherEnemy.colorKey));
            }
            else if (otherLayer == LayerMask.NameToLayer("EnemyShield"))
            {
                EnemyShield otherEnemy = other.gameObject.GetComponent<EnemyShield>();
                // Shields use the squared ratio, so a ratio of 0.5 deals a quarter of the damage
                // instead of half.
                otherEnemy.TakeDamage(damage * Mathf.Pow(ColorManager.ComplementarityRatio(key, otherEnemy.colorKey), 2));
            }
            else if (otherLayer == LayerMask.NameToLayer("Heal"))
            {
                HealSource otherHealSource = other.gameObject.GetComponent<HealSource>();
                otherHealSource.DropHealthMissile(missileHealMultiplier);
            }
            else if (otherLayer == LayerMask.NameToLayer("EnemyDamageableProjectile"))
            {
                IDamageable otherDamageable = other.gameObject.GetComponent<IDamageable>();
                // Damageable enemy projectiles always take half damage, whatever their color.
                otherDamageable.TakeDamage(damage * 0.5f);
            }
            else if (otherLayer == LayerMask.NameToLayer("Metal"))
            {
                // Metal pieces are pushed through their parent's body with half force along the
                // parent's local up.
                Rigidbody2D otherRB = other.transform.parent.gameObject.GetComponent<Rigidbody2D>();
                otherRB.AddRelativeForce(Vector2.up * force * 0.5f);
            }
            else if (otherLayer == LayerMask.NameToLayer("Len"))
            {
                // Passing a Len recolors the missile and it keeps flying, still able to hit; return
                // skips the explosion and deactivation.
                ColorPole otherPole = other.transform.parent.GetComponent<ColorPole>();
                Colorize(otherPole.color, otherPole.colorKey);
                hasCollided = false;
                return;
            }

            // Every hit other than a Len ends the flight here, including layers that matched none
            // of the cases.
            visual.SetActive(false);
            explosionVFX.Emit(1);

            trail.Clear();
            // The delay lets the explosion play out before the object is switched off.
            Invoke("Deactivate", 1.5f);
        }        
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
        // The visual is restored while the object is inactive, so the next activation shows it.
        visual.SetActive(true);
    }
}
