using UnityEngine;

/// <summary>
/// Manages a source of damage.
/// </summary>
public class Hazard : MonoBehaviour, IDamageable, IColorable
{
    /* Variables */

    // Set in the Inspector
    [Header ("Stats")]
    public float health; //Hazard health. "Death()" is called when it reaches 0.
    public int points; //Points gained by the player upon destroying this hazard.
    public Color color; //Hazard color. If left at 0,0,0 (does not "HasColor"), the hazard will grab a random color from ColorManager
    public bool isMetallic; //If true, it will not be bind and grab a color the same way as other hazards.
    public bool isUnbreakable; //If true, will not damage when "TakeDamage" is called.
    public float colorKey; // Defines how the hazard will damage the player, or how the player will damage it.
    public float initialVelocity; // Given at the start, read "Initialize()"

    [Header ("Random motion")]
    public bool isRandomized; // For randomly generated size and initial motion
    public Range initialTorque;
    public Range sizeRange; // Between 0.8f and 1.2f seems recommended
    public Range randVelRange; // RandVel is used in addition to InitialVelocity, so make sure that InitialVelocity is even with a randomized instance.

    [Header ("Cosmetic")]
    public SpriteRenderer[] colorDisplays; //Sprite renderers that needs color update
    public ParticleSystem[] cosmeticVFX; //Cosmetic particle effects that needs color updates

    // Read only
    [HideInInspector]
    public Rigidbody2D rb;
    protected float initialHealth;
    protected bool isDead;
    protected bool hasStarted;
    protected Color gray;
    protected bool hasDefinedColor;
    protected float size = 1; // For randomized instances


    /* Properties */
    public virtual bool HasColor
    {
        get { return !isMetallic; }
    }
    public float healthPurcent
    {
        get { return health / initialHealth; }
    }

    /* Functions */
    public virtual void Start()
    {
        // Start and OnEnable both reach Initialize; this flag makes Start run it once, and
        // OnEnable only re-runs it after the first Start.
        if (!hasStarted)
        {
            rb = GetComponent<Rigidbody2D>();
            gray = ColorManager.GetRandomGrayTone();
            // Alpha above zero means a color was assigned before Start, so Initialize keeps it and
            // only hazards with a zero-alpha color draw a random bound color.
            hasDefinedColor = color.a > 0; //Color went through a method assigning a color
            Initialize();
            hasStarted = true;
        }
    }
    /// <summary>
    /// When the hazard starts. Also called when "Reseting" object use, through "OnEnable()"
    /// </summary>
    protected virtual void Initialize()
    {
        if (rb)
        {
            // Random motion
            if (isRandomized)
            {
                size = sizeRange.RandomNumberInRange();
                // Mass, scale and health are multiplied by size here and divided back in Reset, so
                // every re-enable must run Reset before Initialize or the scaling compounds.
                rb.mass *= size;
                transform.localScale *= size;
                health *= size;
            }
            // Non-randomized hazards use initialTorque.max as a fixed impulse instead of a random
            // pick.
            rb.AddTorque(isRandomized? initialTorque.RandomNumberInRange() : initialTorque.max, ForceMode2D.Impulse); //Add random angular velocity

            //Add velocity toward the player
            Vector2 initialDir = Common.playerController.transform.position - transform.position;
            if (isRandomized)
            {
                // The random offset is added before normalizing, so it only bends the direction;
                // speed stays initialVelocity.
                initialDir += Vector2.right * randVelRange.RandomNumberInRange() + Vector2.up * randVelRange.RandomNumberInRange();
            }
            // If the hazard sits exactly on the player and is not randomized, the direction is
            // zero and the hazard starts still.
            rb.velocity = initialVelocity * initialDir.normalized;
        }

        //Binds the hazard to a random color if :
        //The hazard has color and the color hasn't been defined.
        if (HasColor && !hasDefinedColor)
        {
            color = ColorManager.BindRandomColor(out colorKey);
        }

        UpdateColor();
        // Captured after the size scaling, so initialHealth includes the size factor. Example:
        // health 10, size 1.2 gives initialHealth 12.
        initialHealth = health;
        isDead = false;
    }
    protected virtual void OnEnable()
    {
        if (hasStarted)
        {
            // Reset must come first so mass, scale and health are back at base values before
            // Initialize scales them again.
            Reset();
            Initialize();
        }
    }
    /// <summary>
    /// When the Hazard needs to reset (Spawned objects will be disabled/ re-enabled instead of destroyed)
    /// If Rigidbody2D, also stop the motion. Also Updates health and randomized size.
    /// </summary>
    protected virtual void Reset()
    {
        //Little chance to gain another color offset for the gray tone
        gray = ColorManager.GetRandomGrayTone();

        if (rb)
        {
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0;
        }
        //Reset back to initial size instead of instant shrink
        if (isRandomized)
        {
            if (rb)
            {
                rb.mass /= size;
                transform.localScale /= size;
            }
            // initialHealth already includes the last size, so dividing restores base health.
            // Example: 12 / 1.2 = 10.
            health = initialHealth / size;
        }
        else
        {
            health = initialHealth;
        }
    }
    /// <summary>
    /// Update the color from the last modification from either "color to "gray" tones depending on "HealthPurcent"
    /// </summary>
    protected virtual void UpdateColor()
    {
        //Update sprite renderes
        foreach (var item in colorDisplays)
        {
            // Full health shows the pure color, zero health shows the gray tone. Example: health 3
            // of 12 gives a lerp of 0.75 toward gray.
            item.color = Color.Lerp(color, gray, 1 - healthPurcent);
        }

        //Update particles FX
        foreach (var item in cosmeticVFX)
        {
            item.ChangeColor(Color.Lerp(color, gray, 1 - healthPurcent));
        }
    }
    public virtual void Update()
    {
        // Color is refreshed every frame, so damage taken elsewhere shows up without a direct
        // call.
        UpdateColor();

        //When the hazard is dead but hasn't started 'Death()'
        if (health <= 0 && !isDead)
        {
            Death();
        }
    }
    /// <summary>
    /// Allows to call 'TakeDamage' from other scripts
    /// </summary>
    /// <param name="damage">Damage to be taken</param>
    public virtual void TakeDamage(float damage)
    {
        //Unbreakable check
        if (isUnbreakable == false)
        {
            // Clamped to zero so healthPurcent never goes negative, and capped at initialHealth so
            // healing cannot exceed the spawn health.
            health = Mathf.Clamp(health - damage, 0, initialHealth);
        }
    }
    /// <summary>
    /// Allow other scripts to a heal function
    /// </summary>
    /// <param name="heal">Healing amout</param>
    public virtual void HealDamage(float heal)
    {
        health = Mathf.Clamp(health + heal, 0, initialHealth);
    }
    /// <summary>
    /// Called upon death, whether it is through played destruction or death by taking damage. Not yet destroyed.
    /// </summary>
    public virtual void Death(bool addScore = true)
    {
        // Set before deactivation so Update does not call Death a second time.
        isDead = true;

        // Destruction "fade" effect.
        Common.genericHazardDeathVFX.ChangeColor(color);
        Common.genericHazardDeathVFX.EmitAt(6, transform.position);
        if (addScore)
        {
            Common.scoreManager.AddScore(points);
        }

        // Deactivated instead of destroyed so the object can be pooled; OnEnable then resets it.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Colorize the hazard by binding both a color and a key
    /// </summary>
    /// <param name="c">Color of the hazard</param>
    /// <param name="key">Color key of the hazard</param>
    public virtual void Colorize(Color c, float key)
    {
        color = c;
        colorKey = key;
    }
}
