/*
 * Base for enemies that steer toward and circle the player and fade from their color to a gray
 * tone as health drops. Start sets up once; later re-enables from a pool run Reset then
 * Initialize. Death emits particles, may score and drop a heal source, then deactivates rather
 * than destroys the object.
 */
using UnityEngine;

public abstract class Enemy : MonoBehaviour, IDamageable, IColorable
{
	[Header("Stats")]
	public float health;
	public int points;
    public Color color;
	[Header("Motion")]
	public float angularSpeed;
	public float angleSubstract;
	public float distance;//distance from the player to stop circling and come closer
	public float circlingAngularSpeed;//angular speed to circle around the player
	public Vector2 localPropulsingForce;
    public float colorKey;
	[Header("Cosmetic")]
	public SpriteRenderer body;
	public Gradient bodyColorVariation;
	public SpriteRenderer[] colorDisplays;
	public ParticleSystem[] cosmeticVFX;
	[HideInInspector]
	public Rigidbody2D rb;

	protected float initialHealth;

	protected bool hasDefinedColor = false;
	bool hasStarted = false;

	Color gray;

	public virtual bool HasColor { get { return true; } }
    public float healthPurcent { get { return health / initialHealth; } }

	public virtual void Start ()
	{
		if (!hasStarted)
		{
			rb = GetComponent<Rigidbody2D> ();
			gray = ColorManager.GetRandomGrayTone ();
			// An inspector color with nonzero alpha counts as fixed; otherwise Initialize binds a
			// random color.
			hasDefinedColor = color.a > 0;
			Initialize();
			hasStarted = true;
		}
	}

	protected virtual void Initialize ()
	{
		if (!hasDefinedColor)
		{
			color = ColorManager.BindRandomColor (out colorKey);
		}
		UpdateColor ();
		body.color = bodyColorVariation.Evaluate (Random.value);
		initialHealth = health;
	}

	/// <summary>
	/// The first OnEnable comes before Start, so hasStarted is false and setup is left to Start.
	/// </summary>
	protected virtual void OnEnable ()
	{
		if (hasStarted)
		{
			Reset();
			Initialize();
		}
	}

	protected virtual void Reset ()
	{
		gray = ColorManager.GetRandomGrayTone ();
		health = initialHealth;
	}
	
	protected virtual void UpdateColor ()
	{
		// Blends toward gray by the share of health lost: at 25 of 100 health the displays are 75%
		// gray. Color.Lerp clamps, so health below zero shows full gray.
		for (int i = 0; i < colorDisplays.Length; i++)
		{
			colorDisplays[i].color = Color.Lerp (color, gray, 1 - healthPurcent);
		}
		for (int i = 0; i < cosmeticVFX.Length; i++)
		{
			cosmeticVFX[i].ChangeColor (Color.Lerp (color, gray, 1 - healthPurcent));
		}
	}

	public virtual void Update ()
	{
		// The stop distance gets a fresh offset of -0.5 to 1 each frame: with distance 5 the enemy
		// pushes forward beyond a threshold between 4.5 and 6 and backs off inside it.
		if (Vector2.Distance (transform.position, Common.playerController.transform.position) > distance + Random.Range(-0.5f, 1f))
		{
			rb.AddRelativeForce(localPropulsingForce * Time.deltaTime);
		}
		else
		{
			rb.AddRelativeForce(-localPropulsingForce * Time.deltaTime);
		}
		transform.RotateAround(Common.playerController.transform.position, Vector3.forward, circlingAngularSpeed * Time.deltaTime);
		transform.SmoothLookAt2D (Common.playerController.transform.position, angularSpeed, angleSubstract);

		if (health <= 0)
		{
			Death ();
		}
		UpdateColor ();
	}

	/// <summary>
	/// Not clamped, so health can go below zero; Update calls Death once it is at or below zero.
	/// </summary>
	public virtual void TakeDamage (float damage)
	{
		health -= damage;
	}
	public virtual void HealDamage (float heal)
	{
		health = Mathf.Clamp (health + heal, 0, initialHealth);
	}

	public virtual void Death (bool addScore = true)
	{
		Common.genericHazardDeathVFX.ChangeColor (color);
		Common.genericHazardDeathVFX.EmitAt (6, transform.position);

		if (addScore == true)
		{
			Common.scoreManager.AddScore(points);
		}

		if (Extensions.Draw (Common.healthDropRate))
		{
			Common.SpawnHealSource(transform.position);
		}
		gameObject.SetActive(false);
	}

    public void Colorize(Color c, float key)
    {
        color = c;
        colorKey = key;
    }
}
