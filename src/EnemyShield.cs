/*
 * A shield with a random bound color that fades toward gray as health drops and is destroyed, with
 * particles and score, when health reaches zero.
 */
using UnityEngine;


public class EnemyShield : MonoBehaviour, IDamageable, IColorable
{
	public float health;
	public int points;
    public Color color;
	public SpriteRenderer sr;
    [HideInInspector]
    public float colorKey;
	Color gray;
	float initialHealth;
	float alpha;

	public float healthPurcent { get { return health / initialHealth; } }
    public virtual bool HasColor { get { return true; } }

	void Start ()
	{
		initialHealth = health;
		color = ColorManager.BindRandomColor(out colorKey);
		// The sprite's authored alpha is kept so the shield stays as translucent as set while its
		// color changes.
		alpha = sr.color.a;
		sr.color = color.SetAlpha (alpha);
		gray = ColorManager.GetRandomGrayTone ().SetAlpha (alpha);
	}

	void Update ()
	{
		sr.color = Color.Lerp (gray, color.SetAlpha(alpha), healthPurcent);

		if (health <= 0)
		{
			Common.genericHazardDeathVFX.ChangeColor (color);
			Common.genericHazardDeathVFX.EmitAt (6, transform.position);
			Common.scoreManager.AddScore(points);
			Destroy (gameObject);
		}
	}

	public virtual void TakeDamage (float damage)
	{
		// Clamped to the range 0 to initialHealth, so health never goes negative here.
		health = Mathf.Clamp (health - damage, 0, initialHealth);
	}

	public virtual void HealDamage (float heal)
	{
		health = Mathf.Clamp (health + heal, 0, initialHealth);
	}

    public void Colorize(Color c, float key)
    {
        color = c;
        colorKey = key;
    }
}
