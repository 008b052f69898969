/*
 * Holds the game's achievement list and each achievement's unlock test, which reads shared game
 * counters and static flags. OnUserStatsReceived loads every achievement's stored state from Steam
 * user stats. After that, Update polls each still-locked entry on every call. During loading, some
 * bomb chain, spinner and hours-played unlocks dated on or before a cutoff day are revoked.
 * OnUserAchievementStored only logs store results.
 */
using System;
using UnityEngine;
using Steamworks;

public class AchievementManager
{
    /// <summary>
    /// Gates Update so that no test runs before the stored states have filled in each achieved
    /// flag.
    /// </summary>
    private bool dataReceived = false;
    
    /// <summary>
    /// Tests run on every poll until they pass, and a passing achievement stays achieved. Tests
    /// that use == on bossKilledCount hold only while the count sits at that value. For example, at
    /// a count of 2 KillBoss1 passes, and SpecialBoss1 also passes if
    /// Boss1.playerHasTookDMGFromMegaLaser is false, but KillBoss0 no longer can. The accuracy
    /// tests need all four bosses killed: an average of 0.55 passes the 0.4 and 0.5 tests but not
    /// the 0.6 and 0.75 ones. Each settings test checks that settings exists before reading its
    /// fields.
    /// </summary>
    public Achievement[] achievements = {
        new Achievement(AchievementType.GameCompleted1, () => { return Common.gameManager.gameOver; }),
        new Achievement(AchievementType.GameCompleted10, () => { return Common.gameManager.gamePlayed >= 10; }),
        new Achievement(AchievementType.GameCompleted50, () => { return Common.gameManager.gamePlayed >= 50; }),
        new Achievement(AchievementType.HoursPlayed2, () => { return Common.gameManager.gameTime >= 7200; }),
        new Achievement(AchievementType.HoursPlayed5, () => { return Common.gameManager.gameTime >= 18000; }),
        new Achievement(AchievementType.Combo10, () => { return Common.scoreManager.bestCombo >= 10; }),
        new Achievement(AchievementType.Combo20, () => { return Common.scoreManager.bestCombo >= 20; }),
        new Achievement(AchievementType.Combo30, () => { return Common.scoreManager.bestCombo >= 30; }),
        new Achievement(AchievementType.Combo40, () => { return Common.scoreManager.bestCombo >= 40; }),
        new Achievement(AchievementType.Combo50, () => { return Common.scoreManager.bestCombo >= 50; }),
        new Achievement(AchievementType.Combo60, () => { return Common.scoreManager.bestCombo >= 60; }),
        new Achievement(AchievementType.Combo70, () => { return Common.scoreManager.bestCombo >= 70; }),
        new Achievement(AchievementType.Combo80, () => { return Common.scoreManager.bestCombo >= 80; }),
        new Achievement(AchievementType.Combo90, () => { return Common.scoreManager.bestCombo >= 90; }),
        new Achievement(AchievementType.Combo100, () => { return Common.scoreManager.bestCombo >= 100; }),
        new Achievement(AchievementType.KillBoss0, () => { return Common.bossHealthDisplay.bossKilledCount == 1; }),
        new Achievement(AchievementType.KillBoss1, () => { return Common.bossHealthDisplay.bossKilledCount == 2; }),
        new Achievement(AchievementType.KillBoss2, () => { return Common.bossHealthDisplay.bossKilledCount == 3; }),
        new Achievement(AchievementType.KillBoss3, () => { return Common.bossHealthDisplay.bossKilledCount == 4; }),
        new Achievement(AchievementType.SpecialBoss0, () => { return Common.bossHealthDisplay.bossKilledCount == 1 && !Boss0.playersHaveSwitchedColor; }),
        new Achievement(AchievementType.SpecialBoss1, () => { return Common.bossHealthDisplay.bossKilledCount == 2 && !Boss1.playerHasTookDMGFromMegaLaser; }),
        new Achievement(AchievementType.SpecialBoss2, () => { return Common.bossHealthDisplay.bossKilledCount == 3 && !Boss2.playerHasTookDMGFromMegaPlasma; }),
        new Achievement(AchievementType.SpecialBoss3, () => { return Common.bossHealthDisplay.bossKilledCount == 4 && !Boss3.colorPoleDestroyed; }),
        new Achievement(AchievementType.HazardsKilled100, () => { return Common.gameManager.hazardsKilled >= 100; }),
        new Achievement(AchievementType.HazardsKilled1000, () => { return Common.gameManager.hazardsKilled >= 1000; }),
        new Achievement(AchievementType.HazardsKilled5000, () => { return Common.gameManager.hazardsKilled >= 5000; }),
        new Achievement(AchievementType.BombChain2, () => { return Bomb.maxBombChainCount >= 2; }),
        new Achievement(AchievementType.BombChain3, () => { return Bomb.maxBombChainCount >= 3; }),
        new Achievement(AchievementType.BombChain4, () => { return Bomb.maxBombChainCount >= 4; }),
        new Achievement(AchievementType.BombBlackHoleKill, () => { return Bomb.hasKilledBlackHole; }),
        new Achievement(AchievementType.DodgedSuperNova, () => { return Supernova.hasPlayerDodged; }),
        new Achievement(AchievementType.CometKill, () => { return Comet.hasBeenKilled; }),
        new Achievement(AchievementType.SteelSpinners3, () => { return SteelSpinner.countOnBase >= 3; }),
        new Achievement(AchievementType.Juggler, () => { return JugglerAch.metalJuggle; }),
        new Achievement(AchievementType.NoHitGame, () => { return Common.bossHealthDisplay.bossKilledCount == 4 && !ColorArc.hasBeenDirectHit; }),
        new Achievement(AchievementType.Accuracy40Game, () => { return Common.bossHealthDisplay.bossKilledCount == 4 && Common.playerController.accuracy.CurrentAverage >= 0.4f; }),
        new Achievement(AchievementType.Accuracy50Game, () => { return Common.bossHealthDisplay.bossKilledCount == 4 && Common.playerController.accuracy.CurrentAverage >= 0.5f; }),
        new Achievement(AchievementType.Accuracy60Game, () => { return Common.bossHealthDisplay.bossKilledCount == 4 && Common.playerController.accuracy.CurrentAverage >= 0.6f; }),
        new Achievement(AchievementType.Accuracy75Game, () => { return Common.bossHealthDisplay.bossKilledCount == 4 && Common.playerController.accuracy.CurrentAverage >= 0.75f; }),
        new Achievement(AchievementType.Pause, () => { return Common.gameManager.isPaused; }),
        new Achievement(AchievementType.Gamepad, () => { return Common.settings && !Common.settings.isCoop && Common.settings.p1UsesGP; }),
        new Achievement(AchievementType.Coop, () => { return Common.settings && Common.settings.isCoop; }),
        new Achievement(AchievementType.ToxicSolo300K, () => { return Common.settings && Common.settings.isToxic && !Common.settings.isCoop && ScoreManager.score >= 300000; }),
        new Achievement(AchievementType.ToxicCoop600K, () => { return Common.settings && Common.settings.isToxic && Common.settings.isCoop && ScoreManager.score >= 600000; }),
        new Achievement(AchievementType.FirstRank, () => { return LeaderboardManager.isFirst; }),
        new Achievement(AchievementType.Tutorial, () => { return Tutorial.completed; })
    };
    
    #region achievements logged before steam online launch. Some won't be unlocked anymore
    /// <summary>
    /// bombChainAndSpinnersCutoff applies to BombChain2-4 and SteelSpinners3, and hoursPlayedCutoff
    /// to HoursPlayed2 and HoursPlayed5. Unlocks dated on or before the cutoff day are revoked.
    /// </summary>
    private DateTime bombChainAndSpinnersCutoff = new DateTime(2017, 7, 17);
    private DateTime hoursPlayedCutoff = new DateTime(2017, 7, 18);
    #endregion
    
    public void Update()
    {
        if (dataReceived)
        {
            // TryToUnlock returns at once for an achievement that is already achieved, so only
            // locked ones evaluate their test.
            foreach (Achievement a in achievements)
            {
                a.TryToUnlock();
            }
        }
    }

    /// <summary>
    /// Must run before Update can do anything, because it is what sets dataReceived.
    /// </summary>
    public void OnUserStatsReceived(UserStatsReceived_t arg)
    {
        // Shared across iterations and overwritten by each read.
        uint unlockTime = 0;
        foreach (Achievement a in achievements)
        {
            // The out argument writes the stored state straight into the achievement's achieved
            // field, and Lock below depends on that field.
            if (!SteamUserStats.GetAchievementAndUnlockTime(a, out a.achieved, out unlockTime))
            {
                // On a failed read, no cutoff check runs for that entry.
                Debug.Log("We failed to receive Achiements status");
            }
            else if (a.ach == AchievementType.BombChain2 || a.ach == AchievementType.BombChain3 || a.ach == AchievementType.BombChain4 || a.ach == AchievementType.SteelSpinners3)
            {
                // Only the dates are compared, so an unlock at any time on the cutoff day itself
                // is also revoked. Lock does nothing for an achievement that isn't unlocked, so
                // the unlock time matters only when achieved is true.
                if (unlockTime.FromUnixTime().Date <= bombChainAndSpinnersCutoff.Date)
                {
                    // Clears the flag and the Steam record and stores stats when online, so later
                    // Updates poll this test again.
                    a.Lock();
                }
            }
            else if (a.ach == AchievementType.HoursPlayed2 || a.ach == AchievementType.HoursPlayed5)
            {
                if (unlockTime.FromUnixTime().Date <= hoursPlayedCutoff.Date)
                {
                    a.Lock();
                }
            }
        }

        // Set even if some reads failed, so polling starts anyway.
        dataReceived = true;
    }

    public void OnUserAchievementStored(UserAchievementStored_t arg)
    {
        // A maximum progress of zero is logged as a full unlock; any other value is logged as
        // current progress out of the maximum.
        if (arg.m_nMaxProgress == 0)
        {
            Debug.Log("Achievement " + arg.m_rgchAchievementName + " unlocked !");
        }
        else
        {
            Debug.Log("Achievement " + arg.m_rgchAchievementName + " progress : " + arg.m_nCurProgress + " on " + arg.m_nMaxProgress);
        }
    }
}
