/*
 * Colorless hazard that circles the player, grows over time and drains every player arc at a rate
 * that rises with its size. On death it shrinks, emits particles and deactivates after a delay.
 * Initialize records the health and scale that Reset restores later.
 */
using UnityEngine;

public class HBlackHole : Hazard
{
	public override bool HasColor
	{
		get
		{
			return false;
		}
	}

	protected override void Initialize()
	{
		Vector2 initialDir = Common.playerController.transform.position - base.transform.position;
		if (this.isRandomized)
		{
			// When randomized, each axis of the aim vector gets its own random offset before the
			// vector is normalized, which bends the launch direction.
			initialDir += Vector2.right * this.randVelRange.RandomNumberInRange() + Vector2.up * this.randVelRange.RandomNumberInRange();
		}
		this.rb.velocity = this.initialVelocity * initialDir.normalized;
		foreach (ParticleSystem particleSystem in this.spears)
		{
			particleSystem.Play();
		}
		// The health present when Initialize runs becomes the value Reset restores.
		this.initialHealth = this.health;
		this.initialLocalScale = base.transform.localScale;
		this.isDead = false;
	}

	protected override void Reset()
	{
		this.health = this.initialHealth;
		this.rb.velocity = Vector2.zero;
		this.rb.angularVelocity = 0f;
		base.transform.localScale = this.initialLocalScale;
		this.factor = 1f;
	}

	private void OnDisable()
	{
	}

	protected override void UpdateColor()
	{
	}

	public override void Update()
	{
		base.Update();
		// Beyond minDistance the velocity is set to the transform's right vector, a speed of one
		// unit; inside that distance the hazard stops moving in a line and only orbits.
		if (Vector2.Distance(base.transform.position, Common.playerController.transform.position) > this.minDistance)
		{
			this.rb.velocity = base.transform.right;
		}
		else
		{
			this.rb.velocity = Vector2.zero;
		}
		// The hazard orbits the player at circlingAngularSpeed degrees per second, then turns to
		// face the player again.
		base.transform.RotateAround(Common.playerController.transform.position, Vector3.forward, this.circlingAngularSpeed * Time.deltaTime);
		base.transform.LookAt2D(Common.playerController.transform.position, 0f);
		if (this.isDead)
		{
			base.transform.localScale = Vector3.Lerp(base.transform.localScale, Vector3.zero, Time.deltaTime / this.minimizingRate);
		}
		else
		{
			// Growth is linear. With growingRate 0.1, after 10 seconds factor reaches 2, which
			// doubles both the scale and the damage per second.
			this.factor += this.growingRate * Time.deltaTime;
			base.transform.localScale = this.initialLocalScale * this.factor;
			// Damage is scaled by frame time, so the drain per second is damageRate multiplied by
			// factor.
			Common.playerController.DamageAllArcs(this.damageRate * this.factor * Time.deltaTime);
		}
	}

	public override void Death(bool addScore = true)
	{
		// Setting the flag makes Update switch from growing and dealing damage to shrinking.
		this.isDead = true;
		Common.genericHazardDeathVFX.ChangeColor(this.color);
		Common.genericHazardDeathVFX.EmitAt(26, base.transform.position);
		if (addScore)
		{
			Common.scoreManager.AddScore(this.points);
		}
		// Deactivation is delayed by the reciprocal of minimizingRate, so the hazard can shrink
		// first; a rate of 2 gives half a second.
		this.SetActiveDelayed(1f / this.minimizingRate, false, false);
		foreach (ParticleSystem particleSystem in this.spears)
		{
			particleSystem.Stop();
		}
	}

	[Header("BlackHoleData")]
	public float damageRate;

	public float minDistance;

	public float circlingAngularSpeed;

	public float growingRate;

	public float minimizingRate;

	public SpriteRenderer distorsion;

	public ParticleSystem[] spears;

	private Vector3 initialLocalScale;

	/// <summary>
	/// Size multiplier that starts at 1; Reset sets it back to 1.
	/// </summary>
	private float factor = 1f;
}
