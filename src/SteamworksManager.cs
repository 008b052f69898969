/*
 * Links game statistics to Steam. When Steam is initialized, Start records the user and app IDs,
 * creates the achievement and leaderboard managers, registers the result callbacks and requests
 * the current stats; otherwise it quits. Stats arrive in OnUserStatsReceived, which copies them
 * into the score and game managers. UploadStats pushes the counters and score back before
 * StoreStats, and the outcome comes back to OnUserStatsStored. Every handler ignores results for
 * other app IDs.
 */
using UnityEngine;
using Steamworks;

public class SteamworksManager : MonoBehaviour
{
    [HideInInspector] public CSteamID steamID;
    [HideInInspector] public CGameID gameID;

    public AchievementManager achievementManager;
    public LeaderboardManager leaderboardManager;

    /// <summary>
    /// The callbacks are held in fields so the registrations live as long as this component.
    /// </summary>
    private Callback<UserStatsReceived_t> onUserStatsReceived;
    private CallResult<GlobalStatsReceived_t> onGlobalStatsReceived;
    private Callback<UserStatsStored_t> onUserStatsStored;
    private Callback<UserAchievementStored_t> onUserAchievementStored;

    // Start is called before the first frame update
    void Start()
    {
        if (SteamManager.Initialized) {
            steamID = SteamUser.GetSteamID();
            gameID = new CGameID(SteamUtils.GetAppID());
            achievementManager = new AchievementManager();
            leaderboardManager = new LeaderboardManager();
            leaderboardManager.Initialize();

            onUserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            onGlobalStatsReceived = CallResult<GlobalStatsReceived_t>.Create(OnGlobalStatsReceived);
            onUserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            onUserAchievementStored = Callback<UserAchievementStored_t>.Create(OnUserAchievementStored);

            DownloadStats();
        }
        else
        {
            Debug.Log("Error while initializing Steamworks... Quitting");
            Application.Quit();
        }
    }

    private void Update()
    {
        // Achievements update only after the game reports it is initialized, since the managers
        // read game state.
        if (SteamManager.Initialized && Common.gameInitialized)
        {
            achievementManager.Update();
        }
    }

    public void DownloadStats()
    {
        // The request returns at once. The answer arrives later through OnUserStatsReceived.
        SteamUserStats.RequestCurrentStats();
    }

    public void UploadStats()
    {
        SteamUserStats.SetStat("BestCombo", Common.scoreManager.bestCombo);
        SteamUserStats.SetStat("GamePlayed", Common.gameManager.gamePlayed);
        SteamUserStats.SetStat("GameTime", Common.gameManager.gameTime);
        SteamUserStats.SetStat("HazardsKilled", Common.gameManager.hazardsKilled);
        // Adds the current average accuracy as a rate sample over a session length of 1.
        SteamUserStats.UpdateAvgRateStat("AvgAccuracy", Common.playerController.accuracy.CurrentAverage, 1);

        // The score is cast to int, so any fraction is dropped.
        leaderboardManager.UploadScore((int)ScoreManager.score, false);
        SteamUserStats.StoreStats();
    }

    void OnUserStatsReceived(UserStatsReceived_t arg)
    {
        if ((ulong)gameID == arg.m_nGameID)
        {
            if (arg.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("Successfully received datas from Steam.");

                // The achievement manager sees the result before the stat values are read.
                achievementManager.OnUserStatsReceived(arg);

                // Each out argument writes straight into the manager's field, replacing the local
                // value.
                SteamUserStats.GetStat("BestCombo", out Common.scoreManager.bestCombo);
                Debug.Log("Best combo : " +  Common.scoreManager.bestCombo);
                SteamUserStats.GetStat("GamePlayed", out Common.gameManager.gamePlayed);
                Debug.Log("Games played : " + Common.gameManager.gamePlayed);
                SteamUserStats.GetStat("GameTime", out Common.gameManager.gameTime);
                Debug.Log("Total game time : " + Common.gameManager.gameTime);
                SteamUserStats.GetStat("HazardsKilled", out Common.gameManager.hazardsKilled);
                Debug.Log("Hazards killed : " + Common.gameManager.hazardsKilled);
                SteamUserStats.GetStat("AvgAccuracy", out Common.gameManager.averageAccuracy);
                Debug.Log("Average Accuracy : " + Common.gameManager.averageAccuracy);
            }
            else if (arg.m_eResult == EResult.k_EResultInvalidState)
            {
                Debug.Log("Partial Stats failed to validate");
                // On InvalidState the handler re-enters itself with a built OK result for this
                // game, so the stats are still read.
                OnUserStatsReceived(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK, m_nGameID = (ulong)gameID });
            }
            else
            {
                Debug.Log("An error occured while receiving datas on Steam : " + arg.m_eResult);
            }
        }
    }

    void OnGlobalStatsReceived(GlobalStatsReceived_t arg, bool IOFailure)
    {
        if ((ulong)gameID == arg.m_nGameID)
        {
            // Only failures are handled, by logging. A successful global result needs nothing
            // further here.
            if (arg.m_eResult != EResult.k_EResultOK || IOFailure == true)
            {
                Debug.Log("An error occured while receiving global datas on Steam : " + arg.m_eResult);
                return;
            }

        }
    }

    void OnUserStatsStored(UserStatsStored_t arg)
    {
        if ((ulong)gameID == arg.m_nGameID)
        {
            if (arg.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("Successfully stored datas on Steam.");
            }
            else
            {
                Debug.Log("An error occured while storing datas on Steam : " + arg.m_eResult);
            }
        }
    }

    void OnUserAchievementStored(UserAchievementStored_t arg)
    {
        if ((ulong)gameID == arg.m_nGameID)
        {
            achievementManager.OnUserAchievementStored(arg);
        }
    }

    private void Reset()
    {
        // Clears every user stat. false leaves achievements in place.
        SteamUserStats.ResetAllStats(false);
    }
}
