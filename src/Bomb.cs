using UnityEngine;

public class Bomb : Hazard
{
    [Header("Bomb data")]
    public int explosionVFXCount;
    /// <summary>
    /// data for achievements
    /// </summary>
    public static int maxObjectCollidedExplosionCount = 0;
    /// <summary>
    /// data for achievements
    /// </summary>
    public static int maxBombChainCount = 0;
    /// <summary>
    /// data for achievements
    /// </summary>
    public static bool hasKilledBlackHole = false;

    public override void Death(bool addScore = true)
    {
        // Emitted before base.Death so the position and colour are read first.
        Common.explosionVFX.ChangeColor(color);
        Common.explosionVFX.EmitAt(explosionVFXCount, transform.position);
        base.Death(addScore);
    }
}
