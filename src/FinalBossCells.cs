/*
 * Boss cell hazard that fades toward gray as it loses health. After death it scores nothing and
 * fades back in at a random speed. Alpha is changed before the base update runs, and the color
 * shown is the lerped color multiplied by the current alpha.
 */
using System;
using UnityEngine;

public class FinalBossCells : Hazard
{
	protected override void UpdateColor()
	{
		foreach (SpriteRenderer spriteRenderer in this.colorDisplays)
		{
			// With healthPurcent at 0.25 the tint is 75% of the way from the hazard color to gray.
			spriteRenderer.color = Color.Lerp(this.color, this.gray, 1f - this.healthPurcent) * new Color(1f, 1f, 1f, this.alpha);
		}
		foreach (ParticleSystem particleSystem in this.cosmeticVFX)
		{
			particleSystem.ChangeColor(Color.Lerp(this.color, this.gray, 1f - this.healthPurcent) * new Color(1f, 1f, 1f, this.alpha));
		}
	}

	public override void Update()
	{
		// currentFadeSpeed starts at 0, so alpha stays 1 until the first death picks a speed.
		this.alpha += this.currentFadeSpeed * Time.deltaTime;
		this.alpha = Mathf.Clamp01(this.alpha);
		base.Update();
	}

	public override void Death(bool addScore = true)
	{
		// False is always passed, so a cell's death never adds score, whatever the caller asks.
		base.Death(false);
		this.alpha = 0f;
		this.currentFadeSpeed = this.fadeSpeed.RandomNumberInRange();
	}

	public Range fadeSpeed;

	private float currentFadeSpeed;

	private float alpha = 1f;
}
