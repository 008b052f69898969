using UnityEngine;

/// <summary>
/// Second boss, armed with the mega laser. Each fight clears the flag that its beam sets on
/// hitting the player, read by the SpecialBoss1 achievement.
/// </summary>
public class Boss1 : Enemy
{
	/// <summary>
	/// data for achievements
	/// </summary>
	public static bool playerHasTookDMGFromMegaLaser;

	protected override void Initialize ()
	{
		base.Initialize ();
		playerHasTookDMGFromMegaLaser = false;
	}
}
