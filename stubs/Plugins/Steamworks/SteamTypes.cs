// Stand-in for Steamworks.NET (Steam's C# API): the enums, handle structs and callback structs the game uses.
namespace Steamworks
{
    /// <summary>
    /// Declares only what the game reads of Steamworks.NET: EResult and the two leaderboard enums
    /// hold just a few of the library's values, with the library's numbers, and the callback
    /// structs lack the library's callback id constants and some of its fields, such as the user id
    /// in UserStatsReceived_t and the details count in LeaderboardEntry_t.
    /// </summary>
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultInvalidState = 11,
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodForceUpdate = 2,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct SteamAPICall_t : System.IEquatable<SteamAPICall_t>
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) => x.m_SteamAPICall == y.m_SteamAPICall;
        public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) => x.m_SteamAPICall != y.m_SteamAPICall;
        public bool Equals(SteamAPICall_t other) => m_SteamAPICall == other.m_SteamAPICall;
        public override int GetHashCode() => m_SteamAPICall.GetHashCode();
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y) => x.m_SteamLeaderboard == y.m_SteamLeaderboard;
        public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y) => x.m_SteamLeaderboard != y.m_SteamLeaderboard;
    }

    public struct SteamLeaderboardEntries_t : System.IEquatable<SteamLeaderboardEntries_t>
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
        public bool Equals(SteamLeaderboardEntries_t other) => m_SteamLeaderboardEntries == other.m_SteamLeaderboardEntries;
        public override int GetHashCode() => m_SteamLeaderboardEntries.GetHashCode();
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong value) { m_SteamID = value; }
        public static bool operator ==(CSteamID x, CSteamID y) => x.m_SteamID == y.m_SteamID;
        public static bool operator !=(CSteamID x, CSteamID y) => x.m_SteamID != y.m_SteamID;
    }

    /// <summary>A game's id; for a plain Steam application it is the app id.</summary>
    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID that) => that.m_GameID;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public struct GlobalStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }
}
