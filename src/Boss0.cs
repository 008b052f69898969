using UnityEngine;

/// <summary>
/// First boss. Records whether the players switch colour during its fight, for the SpecialBoss0
/// achievement.
/// </summary>
public class Boss0 : Enemy
{
	/// <summary>
	/// data for achievements
	/// </summary>
	public static bool playersHaveSwitchedColor;

	int p1ColorChanges;
	int p2ColorChanges;

	protected override void Initialize ()
	{
		base.Initialize ();
		playersHaveSwitchedColor = false;
		p1ColorChanges = Common.playerController.colorChangesCount;
		p2ColorChanges = Common.player2Controller ? Common.player2Controller.colorChangesCount : 0;
	}

	public override void Update ()
	{
		base.Update ();

		if (Common.playerController.colorChangesCount != p1ColorChanges || (Common.player2Controller && Common.player2Controller.colorChangesCount != p2ColorChanges))
		{
			playersHaveSwitchedColor = true;
		}
	}
}
