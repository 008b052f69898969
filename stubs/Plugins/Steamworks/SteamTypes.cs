// Stand-in for Steamworks.NET (Steam's C# API): the enums, handle structs and callback structs the game uses.
namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultNoConnection = 3,
        k_EResultInvalidParam = 8,
        k_EResultInvalidState = 11,
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2,
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
    }

    public struct AppId_t : System.IEquatable<AppId_t>
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public static explicit operator AppId_t(uint value) => new AppId_t(value);
        public static explicit operator uint(AppId_t that) => that.m_AppId;
        public static bool operator ==(AppId_t x, AppId_t y) => x.m_AppId == y.m_AppId;
        public static bool operator !=(AppId_t x, AppId_t y) => x.m_AppId != y.m_AppId;
        public bool Equals(AppId_t other) => m_AppId == other.m_AppId;
        public override bool Equals(object other) => other is AppId_t o && Equals(o);
        public override int GetHashCode() => m_AppId.GetHashCode();
        public override string ToString() => m_AppId.ToString();
    }

    public struct SteamAPICall_t : System.IEquatable<SteamAPICall_t>
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
        public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) => x.m_SteamAPICall == y.m_SteamAPICall;
        public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) => x.m_SteamAPICall != y.m_SteamAPICall;
        public bool Equals(SteamAPICall_t other) => m_SteamAPICall == other.m_SteamAPICall;
        public override bool Equals(object other) => other is SteamAPICall_t o && Equals(o);
        public override int GetHashCode() => m_SteamAPICall.GetHashCode();
        public override string ToString() => m_SteamAPICall.ToString();
    }

    public struct SteamLeaderboard_t : System.IEquatable<SteamLeaderboard_t>
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
        public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y) => x.m_SteamLeaderboard == y.m_SteamLeaderboard;
        public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y) => x.m_SteamLeaderboard != y.m_SteamLeaderboard;
        public bool Equals(SteamLeaderboard_t other) => m_SteamLeaderboard == other.m_SteamLeaderboard;
        public override bool Equals(object other) => other is SteamLeaderboard_t o && Equals(o);
        public override int GetHashCode() => m_SteamLeaderboard.GetHashCode();
        public override string ToString() => m_SteamLeaderboard.ToString();
    }

    public struct SteamLeaderboardEntries_t : System.IEquatable<SteamLeaderboardEntries_t>
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
        public static bool operator ==(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) => x.m_SteamLeaderboardEntries == y.m_SteamLeaderboardEntries;
        public static bool operator !=(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) => x.m_SteamLeaderboardEntries != y.m_SteamLeaderboardEntries;
        public bool Equals(SteamLeaderboardEntries_t other) => m_SteamLeaderboardEntries == other.m_SteamLeaderboardEntries;
        public override bool Equals(object other) => other is SteamLeaderboardEntries_t o && Equals(o);
        public override int GetHashCode() => m_SteamLeaderboardEntries.GetHashCode();
        public override string ToString() => m_SteamLeaderboardEntries.ToString();
    }

    public struct CSteamID : System.IEquatable<CSteamID>
    {
        public static readonly CSteamID Nil = new CSteamID(0);
        public ulong m_SteamID;
        public CSteamID(ulong value) { m_SteamID = value; }
        public static explicit operator CSteamID(ulong value) => new CSteamID(value);
        public static explicit operator ulong(CSteamID that) => that.m_SteamID;
        public static bool operator ==(CSteamID x, CSteamID y) => x.m_SteamID == y.m_SteamID;
        public static bool operator !=(CSteamID x, CSteamID y) => x.m_SteamID != y.m_SteamID;
        public bool Equals(CSteamID other) => m_SteamID == other.m_SteamID;
        public override bool Equals(object other) => other is CSteamID o && Equals(o);
        public override int GetHashCode() => m_SteamID.GetHashCode();
        public override string ToString() => m_SteamID.ToString();
    }

    /// <summary>A game's id; for a plain Steam application it is the app id.</summary>
    public struct CGameID : System.IEquatable<CGameID>
    {
        public ulong m_GameID;
        public CGameID(ulong value) { m_GameID = value; }
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID that) => that.m_GameID;
        public static explicit operator CGameID(ulong value) => new CGameID(value);
        public static bool operator ==(CGameID x, CGameID y) => x.m_GameID == y.m_GameID;
        public static bool operator !=(CGameID x, CGameID y) => x.m_GameID != y.m_GameID;
        public bool Equals(CGameID other) => m_GameID == other.m_GameID;
        public override bool Equals(object other) => other is CGameID o && Equals(o);
        public override int GetHashCode() => m_GameID.GetHashCode();
        public override string ToString() => m_GameID.ToString();
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
        public CSteamID m_steamIDUser;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public bool m_bGroupAchievement;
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
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }
}
