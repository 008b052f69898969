// Stand-in for the Steam client and Steam's servers behind Steamworks.NET: the in-memory state of one user
// (stats, achievements, leaderboards, overlay) and the public control class tests use to set and read it.
//
// Test control (SteamStandIn):
//   Reset()                                     client stopped (the default: SteamAPI.Init fails), all data and callbacks dropped
//   Start(appId, personaName)                   the Steam client runs, logged in as that user, and owns the game: Init succeeds
//   SetStat(name, int|float)                    defines a stat of the game's Steam app (and sets its value)
//   SetAchievement(name, achieved, unlockTime)  defines an achievement (unlockTime in Unix seconds)
//   AddLeaderboard(name), AddLeaderboardEntry(name, steamId, score)
//   StatsResult                                 the result RequestCurrentStats answers (OK; InvalidState = partly validated, still loaded)
//   Post(callback)                              delivers a Steam event (e.g. one for another game) on the next RunCallbacks
//   readers: GetStatInt, GetStatFloat, IsAchieved, StoreStatsCount, GetLeaderboardEntries(name) (ranked), LastOverlayPage
// As on Steam, only stats/achievements the app defines exist (others fail), Get/Set of stats and achievements
// fail until RequestCurrentStats' UserStatsReceived_t has been delivered, and results are delivered on the
// SteamAPI.RunCallbacks after the call. Calling the API before SteamAPI.Init throws, as Steamworks.NET does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamStandIn
    {
        public sealed class LeaderboardEntry
        {
            public ulong SteamId;
            public int Score;
            public int Rank;
        }

        internal sealed class Stat
        {
            public bool isFloat;
            public int intValue;
            public float floatValue;
            public double rateCount, rateLength;
        }

        internal sealed class Ach
        {
            public bool achieved;
            public uint unlockTime;
            public bool toStore;
        }

        internal sealed class Entry
        {
            public ulong steamId;
            public int score;
            public long order;
        }

        internal sealed class Board
        {
            public string name;
            public SteamLeaderboard_t handle;
            public readonly List<Entry> entries = new List<Entry>();

            public List<Entry> Ranked() => entries.OrderByDescending(e => e.score).ThenBy(e => e.order).ToList();

            public int RankOf(ulong steamId)
            {
                var ranked = Ranked();
                int i = ranked.FindIndex(e => e.steamId == steamId);
                return i < 0 ? 0 : i + 1;
            }
        }

        private static bool running;
        internal static uint appId;
        internal static string personaName;
        internal const ulong steamId = 76561197960265729UL;
        internal static bool initialized, statsReceived;
        internal static readonly Dictionary<string, Stat> stats = new Dictionary<string, Stat>();
        internal static readonly Dictionary<string, Ach> achievements = new Dictionary<string, Ach>();
        internal static readonly List<Board> boards = new List<Board>();
        internal static readonly Dictionary<SteamLeaderboardEntries_t, List<LeaderboardEntry>> downloads = new Dictionary<SteamLeaderboardEntries_t, List<LeaderboardEntry>>();
        private static ulong lastHandle;
        private static long lastOrder;

        public static int StoreStatsCount { get; internal set; }
        public static string LastOverlayPage { get; internal set; }
        public static EResult StatsResult { get; set; } = EResult.k_EResultOK;

        public static void Post<T>(T callback) where T : struct => CallbackDispatcher.Post(callback);

        public static void Reset()
        {
            running = false;
            appId = 0;
            personaName = null;
            initialized = statsReceived = false;
            stats.Clear();
            achievements.Clear();
            boards.Clear();
            downloads.Clear();
            StoreStatsCount = 0;
            LastOverlayPage = null;
            StatsResult = EResult.k_EResultOK;
            CallbackDispatcher.Reset();
            SteamManager.ResetInstance();
        }

        public static void Start(uint appId, string personaName = "Player")
        {
            running = true;
            SteamStandIn.appId = appId;
            SteamStandIn.personaName = personaName;
        }

        public static void SetStat(string name, int value) => stats[name] = new Stat { intValue = value };
        public static void SetStat(string name, float value) => stats[name] = new Stat { isFloat = true, floatValue = value };
        public static int GetStatInt(string name) => stats.TryGetValue(name, out var s) ? (s.isFloat ? (int)s.floatValue : s.intValue) : 0;
        public static float GetStatFloat(string name) => stats.TryGetValue(name, out var s) ? (s.isFloat ? s.floatValue : s.intValue) : 0f;

        public static void SetAchievement(string name, bool achieved = false, uint unlockTime = 0)
            => achievements[name] = new Ach { achieved = achieved, unlockTime = achieved ? unlockTime : 0 };
        public static bool IsAchieved(string name) => achievements.TryGetValue(name, out var a) && a.achieved;

        public static void AddLeaderboard(string name)
        {
            if (FindBoard(name) == null) boards.Add(new Board { name = name, handle = new SteamLeaderboard_t(++lastHandle) });
        }

        /// <summary>Sets a user's entry (replacing any), creating the leaderboard if needed.</summary>
        public static void AddLeaderboardEntry(string name, ulong steamId, int score)
        {
            AddLeaderboard(name);
            SetEntry(FindBoard(name), steamId, score);
        }

        public static IReadOnlyList<LeaderboardEntry> GetLeaderboardEntries(string name)
        {
            var b = FindBoard(name);
            return b == null ? new List<LeaderboardEntry>() : Snapshot(b, b.Ranked());
        }

        internal static Board FindBoard(string name) => boards.FirstOrDefault(b => b.name == name);
        internal static Board FindBoard(SteamLeaderboard_t handle) => boards.FirstOrDefault(b => b.handle == handle);

        internal static void SetEntry(Board b, ulong id, int score)
        {
            var e = b.entries.FirstOrDefault(x => x.steamId == id);
            if (e == null) b.entries.Add(e = new Entry { steamId = id });
            e.score = score;
            e.order = ++lastOrder;
        }

        internal static List<LeaderboardEntry> Snapshot(Board b, IEnumerable<Entry> picked)
        {
            var ranked = b.Ranked();
            return picked.Select(e => new LeaderboardEntry { SteamId = e.steamId, Score = e.score, Rank = ranked.IndexOf(e) + 1 }).ToList();
        }

        internal static SteamLeaderboardEntries_t StoreDownload(List<LeaderboardEntry> list)
        {
            var h = new SteamLeaderboardEntries_t(++lastHandle);
            downloads[h] = list;
            return h;
        }

        internal static bool CanInit => running;

        internal static void RequireInit()
        {
            if (!initialized) throw new InvalidOperationException("Steamworks is not initialized.");
        }

        internal static void OnDelivering(object param)
        {
            if (param is UserStatsReceived_t r && r.m_nGameID == appId && (r.m_eResult == EResult.k_EResultOK || r.m_eResult == EResult.k_EResultInvalidState)) statsReceived = true;
        }
    }
}
