// Stand-in for Steamworks.NET (Steam's C# API): SteamAPI, SteamUserStats, SteamFriends, SteamUser, SteamUtils,
// answered from the in-memory Steam client / server state in SteamStandIn.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using S = Steamworks.SteamStandIn;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>Succeeds only while the Steam client stand-in runs and owns the game.</summary>
        public static bool Init()
        {
            if (!S.CanInit) return false;
            if (!S.initialized) S.statsReceived = false;
            S.initialized = true;
            return true;
        }

        public static void RunCallbacks()
        {
            if (S.initialized) CallbackDispatcher.RunFrame();
        }

        public static void Shutdown()
        {
            S.initialized = false;
            S.statsReceived = false;
            CallbackDispatcher.ClearQueue();
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            S.RequireInit();
            return new CSteamID(S.steamId);
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID()
        {
            S.RequireInit();
            return new AppId_t(S.appId);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            S.RequireInit();
            return S.personaName;
        }

        /// <summary>
        /// Only records the URL for tests to read and opens no overlay, whereas Steam shows the
        /// page in its in-game overlay.
        /// </summary>
        public static void ActivateGameOverlayToWebPage(string pchURL)
        {
            S.RequireInit();
            S.LastOverlayPage = pchURL;
        }
    }

    public static class SteamUserStats
    {
        private static S.Stat ReadyStat(string name, bool isFloat)
        {
            S.RequireInit();
            return S.statsReceived && name != null && S.stats.TryGetValue(name, out var s) && s.isFloat == isFloat ? s : null;
        }

        private static S.Ach ReadyAch(string name)
        {
            S.RequireInit();
            return S.statsReceived && name != null && S.achievements.TryGetValue(name, out var a) ? a : null;
        }

        public static bool RequestCurrentStats()
        {
            S.RequireInit();
            CallbackDispatcher.Post(new UserStatsReceived_t { m_nGameID = S.appId, m_eResult = S.StatsResult });
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            var s = ReadyStat(pchName, false);
            pData = s?.intValue ?? 0;
            return s != null;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            var s = ReadyStat(pchName, true);
            pData = s?.floatValue ?? 0f;
            return s != null;
        }

        public static bool SetStat(string pchName, int nData)
        {
            var s = ReadyStat(pchName, false);
            if (s != null) s.intValue = nData;
            return s != null;
        }

        public static bool SetStat(string pchName, float fData)
        {
            var s = ReadyStat(pchName, true);
            if (s != null) s.floatValue = fData;
            return s != null;
        }

        /// <summary>The stat becomes the rate over all sessions reported: total count / total length.</summary>
        public static bool UpdateAvgRateStat(string pchName, float flCountThisSession, double dSessionLength)
        {
            var s = ReadyStat(pchName, true);
            if (s == null || dSessionLength <= 0) return false;
            s.rateCount += flCountThisSession;
            s.rateLength += dSessionLength;
            s.floatValue = (float)(s.rateCount / s.rateLength);
            return true;
        }

        public static bool GetAchievementAndUnlockTime(string pchName, out bool pbAchieved, out uint punUnlockTime)
        {
            var a = ReadyAch(pchName);
            pbAchieved = a != null && a.achieved;
            punUnlockTime = a?.unlockTime ?? 0;
            return a != null;
        }

        public static bool SetAchievement(string pchName)
        {
            var a = ReadyAch(pchName);
            if (a == null) return false;
            if (!a.achieved)
            {
                a.achieved = true;
                a.unlockTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                a.toStore = true;
            }
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            var a = ReadyAch(pchName);
            if (a == null) return false;
            a.achieved = false;
            a.unlockTime = 0;
            a.toStore = false;
            return true;
        }

        /// <summary>Queues UserAchievementStored_t for each achievement unlocked since the last store, then UserStatsStored_t.</summary>
        public static bool StoreStats()
        {
            S.RequireInit();
            if (!S.statsReceived) return false;
            S.StoreStatsCount++;
            foreach (var kv in S.achievements.Where(kv => kv.Value.toStore))
            {
                kv.Value.toStore = false;
                CallbackDispatcher.Post(new UserAchievementStored_t { m_nGameID = S.appId, m_rgchAchievementName = kv.Key });
            }
            CallbackDispatcher.Post(new UserStatsStored_t { m_nGameID = S.appId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>
        /// bAchievementsToo is ignored, so achievements stay set, whereas Steam also clears them
        /// when it is true. Stats go to zero here rather than to the defaults set for the app on
        /// Steam.
        /// </summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            S.RequireInit();
            foreach (var s in S.stats.Values)
            {
                s.intValue = 0;
                s.floatValue = 0f;
                s.rateCount = s.rateLength = 0;
            }
            return true;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            S.RequireInit();
            var b = S.FindBoard(pchLeaderboardName);
            return CallbackDispatcher.PostCallResult(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = b?.handle ?? default,
                m_bLeaderboardFound = (byte)(b != null ? 1 : 0),
            });
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
        {
            S.RequireInit();
            return S.FindBoard(hSteamLeaderboard)?.entries.Count ?? 0;
        }

        /// <summary>
        /// The upload method and pScoreDetails are ignored. A KeepBest upload therefore also
        /// replaces a higher score, where Steam keeps the better one. m_nGlobalRankPrevious stays 0
        /// instead of the user's earlier rank.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            S.RequireInit();
            var b = S.FindBoard(hSteamLeaderboard);
            if (b == null)
                return CallbackDispatcher.PostCallResult(new LeaderboardScoreUploaded_t { m_nScore = nScore });

            // ForceUpdate (the only method the game uses): the score replaces the user's entry.
            var old = b.entries.FirstOrDefault(e => e.steamId == S.steamId);
            bool changed = old == null || old.score != nScore;
            S.SetEntry(b, S.steamId, nScore);
            return CallbackDispatcher.PostCallResult(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1,
                m_nScore = nScore,
                m_bScoreChanged = (byte)(changed ? 1 : 0),
                m_nGlobalRankNew = b.RankOf(S.steamId),
            });
        }

        /// <summary>GlobalAroundUser (the only request the game makes): the user's rank + start .. + end.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            S.RequireInit();
            var b = S.FindBoard(hSteamLeaderboard);
            if (b == null)
                return CallbackDispatcher.PostCallResult(new LeaderboardScoresDownloaded_t(), true);

            int rank = b.RankOf(S.steamId);
            var picked = rank == 0 ? new List<S.Entry>() : b.Ranked().Where((e, i) => i + 1 >= rank + nRangeStart && i + 1 <= rank + nRangeEnd).ToList();
            var list = S.Snapshot(b, picked);
            return CallbackDispatcher.PostCallResult(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboardEntries = S.StoreDownload(list),
                m_cEntryCount = list.Count,
            });
        }

        /// <summary>
        /// pDetails is not written and the entry's m_cDetails stays 0, whereas Steam copies up to
        /// cDetailsMax of the stored score details into it.
        /// </summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            S.RequireInit();
            pLeaderboardEntry = default;
            if (!S.downloads.TryGetValue(hSteamLeaderboardEntries, out var list) || index < 0 || index >= list.Count) return false;
            var e = list[index];
            pLeaderboardEntry = new LeaderboardEntry_t { m_steamIDUser = new CSteamID(e.SteamId), m_nGlobalRank = e.Rank, m_nScore = e.Score };
            return true;
        }
    }
}
