using UnityEngine;

/// <summary>
/// Third boss, armed with mega plasma bolts. Each fight clears the flag that a bolt sets on
/// hitting the player, read by the SpecialBoss2 achievement.
/// </summary>
public class Boss2 : Enemy
{
	/// <summary>
	/// data for achievements
	/// </summary>
	public static bool playerHasTookDMGFromMegaPlasma;

	protected override void Initialize ()
	{
		base.Initialize ();
		playerHasTookDMGFromMegaPlasma = false;
	}
}
