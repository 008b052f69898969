/*
 * Wraps Steam leaderboard calls through Steamworks.NET call results, and Initialize must run first
 * to create the three CallResult holders and request the board by name. Once the board is found,
 * its handle and entry count are stored and a download around the user begins. The download fills
 * entries, sets the rank text and bestScore, and may force an upload of a higher locally saved
 * score. Uploads report their new global rank back to the rank text.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Steamworks;
using System.Linq;
using UnityEngine;

public class LeaderboardManager 
{
    public SteamLeaderboard_t leaderboard;
    public int entryCount;
    public LeaderboardEntry_t[] entries;
    /// <summary>
    /// Set once any reported rank equals 1; nothing here resets it.
    /// </summary>
    public static bool isFirst;

    private CallResult<LeaderboardFindResult_t> onFindLeaderboard;
    private CallResult<LeaderboardScoreUploaded_t> onScoreUploaded;
    private CallResult<LeaderboardScoresDownloaded_t> onScoresDownloaded;

    public void Initialize()
    {
        onFindLeaderboard = CallResult<LeaderboardFindResult_t>.Create(OnFindLeaderboard);
        onScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);
        onScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create(OnScoresDownloaded);

        var handle = Steamworks.SteamUserStats.FindLeaderboard (Common.GetLeaderboardName());
        onFindLeaderboard.Set(handle, OnFindLeaderboard);
    }
    public void UploadScore(int score, bool isForced = false)
    {
        // Unless forced, scores are uploaded only when the game manager flags a high score.
        if (!isForced && !Common.gameManager.highScore)
        {
            return;
        }

        // ForceUpdate replaces the stored score even if the new one is lower; one detail integer
        // from Common.ExtraInfo is attached.
        var handle = Steamworks.SteamUserStats.UploadLeaderboardScore(leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, new int[1] { Common.ExtraInfo() }, 1);
        onScoreUploaded.Set(handle, OnScoreUploaded);
    }
    public void DownloadScores()
    {
        // Requests rows from one rank above the user to one rank below, so at most three entries
        // come back.
        var handle = Steamworks.SteamUserStats.DownloadLeaderboardEntries(leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -1, 1);
        onScoresDownloaded.Set(handle, OnScoresDownloaded);
    }
    public int GetUserBestScore(CSteamID id)
    {
        // Prevents editor error spams
        if (entries != null && entryCount > 0)
        {
            // First throws when no entry matches the id, and the catch turns that into a score of
            // 0.
            try
            {
                // Search for this user's entry
                var entry = entries.First(e => e.m_steamIDUser == id);

                return entry.m_nScore;
            }
            // Should not be used in the event:
            catch
            {
                Debug.Log("Bug error due to manual entry deletion");
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }
    private void OnFindLeaderboard (LeaderboardFindResult_t arg, bool IOFailure)
    {
        //Return if failure
        if (arg.m_bLeaderboardFound == 0 || IOFailure)
        {
            Debug.Log("Leaderboard NOT found !");
            return;
        }

        //Proceed
        if (Common.gameManager.online)
        {
            // The handle is kept only when the game is online; offline, the found board is ignored
            // and no download starts.
            leaderboard = arg.m_hSteamLeaderboard;
            entryCount = SteamUserStats.GetLeaderboardEntryCount(leaderboard);

            Debug.Log("Leaderboard successfuly found with " + entryCount + " entries");

            //Update entries
            DownloadScores();
        }
    }
    private void OnScoreUploaded(LeaderboardScoreUploaded_t arg, bool IOFailure)
    {
        if (arg.m_bSuccess == 0 || IOFailure)
        {
            Debug.Log("Failed to upload score");
            return;
        }

        Debug.Log("Sucessfuly uploaded a score : " + arg.m_nScore);
        Debug.Log("Has score changed : " + arg.m_bScoreChanged);

        if (Common.gameManager.highScore)
        {
            SetRank(arg.m_nGlobalRankNew);
        }
    }
    private void OnScoresDownloaded(LeaderboardScoresDownloaded_t arg, bool IOFailure)
    {
        if (!IOFailure)
        {
            // Rebuilt at the returned count, replacing any earlier download.
            entries = new LeaderboardEntry_t[arg.m_cEntryCount];
            for (int i = 0; i < entries.Length; i++)
            {
                Steamworks.SteamUserStats.GetDownloadedLeaderboardEntry(arg.m_hSteamLeaderboardEntries, i, out entries[i], null, 0);

                //Set online rank
                if (entries[i].m_steamIDUser == Common.steamworksManager.steamID)
                {
                    // The user's own row, if present, sets the rank text.
                    SetRank(entries[i].m_nGlobalRank);
                }
            }

            //Set online score
            Common.gameManager.bestScore = GetUserBestScore(Common.steamworksManager.steamID);

            Debug.Log("Succesfuly downloaded the scores");
            Debug.Log("Current user's best score = " + Common.gameManager.bestScore);

            //If on the next game the user's current highscore is higher than his false online highscore, correct it
            var currentHighscore = ObscuredPrefs.GetInt("Last" + Common.GetLeaderboardName(), 0);
            // A saved local score above the online best is force-uploaded only when the user
            // already has a positive online score, so a user with no entry gets no upload here.
            if (Common.gameManager.online && currentHighscore > Common.gameManager.bestScore && GetUserBestScore(Common.steamworksManager.steamID) > 0)
            {
                UploadScore(currentHighscore, true);
                Common.gameManager.bestScore = currentHighscore;

                Debug.Log("Online best score refreshed with local save");
            }

        }
        else
        {
            Debug.Log("Failed to download scores");
        }
    }
    public void SetRank(int newRank)
    {
        //Is first :)
        if (newRank == 1)
        {
            isFirst = true;
        }
        // Ranks of 0 or below are shown as a dash.
        Common.gameManager.rank.text = newRank > 0 ? newRank.ToString() : "-";
    }
}
