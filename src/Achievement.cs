/*
 * Wraps one achievement type with a condition that TryToUnlock polls. The first true result marks
 * the achievement as achieved and sets it in Steam user stats under its type name. Stats are
 * stored only when the game is online, and Lock reverses all of this.
 */
using System;
using UnityEngine;
using Steamworks;

public class Achievement
{
    public AchievementType ach;

    public Func<bool> unlockCondition;

    public bool achieved;

    public Achievement(AchievementType a, Func<bool> uc)
    {
        ach = a;
        unlockCondition = uc;
    }

    public void TryToUnlock()
    {
        if (!achieved)
        {
            achieved = unlockCondition.Invoke();
            if (achieved)
            {
                // The instance is passed as its type name through the implicit string conversion
                // defined below.
                SteamUserStats.SetAchievement(this);
                if (Common.gameManager.online)
                {
                    SteamUserStats.StoreStats();
                }
            }
        }
    }

    public void Lock()
    {
        if (achieved)
        {
            achieved = false;
            SteamUserStats.ClearAchievement(this);
            if (Common.gameManager.online)
            {
                SteamUserStats.StoreStats();
            }
            Debug.Log("Locking an achievement : " + ToString());
        }
    }

    public override string ToString()
    {
        return ach.ToString();
    }

    public static implicit operator string(Achievement a)
    {
        return a.ToString();
    }
}
