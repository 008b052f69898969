using UnityEngine;

/// <summary>
/// Hazard whose kill for score unlocks the CometKill achievement.
/// </summary>
public class Comet : Hazard
{
    /// <summary>
    /// data for achievements
    /// </summary>
    public static bool hasBeenKilled;

    public override void Death(bool addScore = true)
    {
        if (addScore)
            hasBeenKilled = true;
        base.Death(addScore);
    }
}
