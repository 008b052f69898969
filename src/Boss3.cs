using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Final boss. Crystals that come close enough orbit it and register in orbitingCrystals; a colour
/// pole destroyed during its fight sets colorPoleDestroyed, read by the SpecialBoss3 achievement.
/// </summary>
public class Boss3 : Enemy
{
	/// <summary>
	/// data for achievements
	/// </summary>
	public static bool colorPoleDestroyed;

	[HideInInspector]
	public List<Crystal> orbitingCrystals = new List<Crystal>();

	protected override void Initialize ()
	{
		base.Initialize ();
		colorPoleDestroyed = false;
		orbitingCrystals.Clear ();
	}
}
