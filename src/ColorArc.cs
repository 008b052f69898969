using UnityEngine;

/// <summary>
/// One of the player's ten colour arcs. Its sprite fades from its initial colour to a gray tone
/// as it loses health, and any hit on it ends the no-hit combo.
/// </summary>
public class ColorArc : MonoBehaviour, IDamageable
{
    public float health;
    [HideInInspector]
    public float initialHealth;
    [HideInInspector]
    public SpriteRenderer sr;
    [HideInInspector]
    public Color initialColor;
    [HideInInspector]
    public Color gray;

    /// <summary>
    /// data for achievements: set by any hit on an arc, cleared when the arcs load.
    /// </summary>
    public static bool hasBeenDirectHit;

    public float healthPurcent { get { return health / initialHealth; } }

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        // The sprite's colour from the scene is the arc's colour at full health.
        initialColor = sr.color;
        hasBeenDirectHit = false;
    }

    void Start()
    {
        gray = ColorManager.GetRandomGrayTone();
    }

    void Update()
    {
        sr.color = Color.Lerp(gray, initialColor, healthPurcent);
    }

    public void TakeDamage(float damage)
    {
        health = Mathf.Max(health - damage, 0);
        hasBeenDirectHit = true;
        ScoreManager.ResetNoHitMultiplier();
        Common.IFXManager.screenDamage.FadeIn();
    }

    public void HealDamage(float heal)
    {
        health = Mathf.Clamp(health + heal, 0, initialHealth);
    }

    public void DisableCollider()
    {
        GetComponent<Collider2D>().enabled = false;
    }
}
