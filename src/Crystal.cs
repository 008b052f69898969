/*
 * A metallic hazard that, once near the current boss, orbits it and joins the boss's crystal list;
 * colorizing it removes its metal look.
 */
using UnityEngine;

public class Crystal : Hazard {

	public float orbitingSpeedAroundBoss;
	public float minDistOrbit;
	public float collisionDamage;
	public TrailRenderer trail;
	public ParticleSystem bling;

	public GameObject metalFX;
	[HideInInspector]
	public bool isOrbiting = true;
	/// <summary>
	/// Set the first frame the crystal enters orbit range, so it is added to the boss's list only
	/// once per activation.
	/// </summary>
	bool inOrbit = false;

	/// <summary>
	/// Runs on each re-enable: restores orbiting, the gray metallic state and the metal effect.
	/// </summary>
	protected override void Reset ()
	{
		base.Reset ();
		isOrbiting = true;
		inOrbit = false;
		isMetallic = true;
		color = Color.grey;
		metalFX.SetActive(true);
	}

	public override void Update ()
	{
		base.Update ();

		// Orbits only while isOrbiting is set, a boss is shown and the crystal is within
		// minDistOrbit; the boss is cast to Boss3 to reach its crystal list.
		if (isOrbiting)
		if (Common.bossHealthDisplay.boss != null)
		if (Vector2.Distance(transform.position, Common.bossHealthDisplay.boss.transform.position) <= minDistOrbit)
		{
			transform.RotateAround (Common.bossHealthDisplay.boss.transform.position, Vector3.forward, orbitingSpeedAroundBoss * Time.deltaTime);
			if (!inOrbit)
			{
				inOrbit = true;
				Boss3 b3 = Common.bossHealthDisplay.boss as Boss3;
				b3.orbitingCrystals.Add(this);
			}
		}
	}

	void OnCollisionEnter2D (Collision2D c)
	{
		// Hitting a player collider that has a ColorArc deals collisionDamage, shakes the camera
		// by the same amount and kills the crystal without score.
		if (c.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			ColorArc ca = c.collider.gameObject.GetComponent<ColorArc>();
			if (ca != null)
			{
				ca.TakeDamage(collisionDamage);
				Common.playerController.ShakeDamage(collisionDamage);
				Death(false);
			}
		}
	}

	public override void Colorize(Color c, float key)
	{
		base.Colorize(c, key);
		isMetallic = false;
		metalFX.SetActive(false);
		bling.ChangeColor(color);
		bling.Emit(20);
	}

	protected override void UpdateColor ()
	{
		base.UpdateColor ();
		trail.startColor = color.SetAlpha(0.8f);
		trail.endColor = Color.clear;
	}

	/// <summary>
	/// Ignores addScore, so a crystal never awards points.
	/// </summary>
	public override void Death(bool addScore = true)
	{
		base.Death(false);
	}

}
