// Stand-in for Steamworks.NET's SteamManager component: keeps Steam initialised for the game's lifetime.
using Steamworks;
using UnityEngine;

/// <summary>
/// The single instance, kept by DontDestroyOnLoad (a later one destroys its GameObject, so put it on an object of
/// its own), calls SteamAPI.Init in Awake, SteamAPI.RunCallbacks each Update and SteamAPI.Shutdown on destroy.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private bool m_bInitialized;

    public static bool Initialized => s_instance != null && s_instance.m_bInitialized;

    internal static void ResetInstance() => s_instance = null;

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
            Debug.LogError("[Steamworks.NET] SteamAPI.Init() failed: the Steam client is not running or does not own this game.");
    }

    private void Update()
    {
        if (m_bInitialized) SteamAPI.RunCallbacks();
    }

    private void OnDestroy()
    {
        if (s_instance != this) return;
        s_instance = null;
        if (m_bInitialized) SteamAPI.Shutdown();
    }
}
