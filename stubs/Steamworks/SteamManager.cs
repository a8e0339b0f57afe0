// Stand-in for the Steamworks.NET SteamManager script, written from the game's calls.
using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam client, pumps its callbacks every frame and shuts it down. One instance is
/// kept across scenes; a second one destroys itself.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;
    private bool m_bInitialized;

    /// <summary>False when there is no instance or SteamAPI.Init failed.</summary>
    public static bool Initialized
    {
        get { return s_instance != null && s_instance.m_bInitialized; }
    }

    void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized) Debug.LogError("[Steamworks] SteamAPI.Init() failed.");
    }

    void Update()
    {
        if (s_instance != this || !m_bInitialized) return;
        SteamAPI.RunCallbacks();
    }

    void OnDestroy()
    {
        if (s_instance != this) return;
        s_instance = null;
        if (m_bInitialized) SteamAPI.Shutdown();
        m_bInitialized = false;
    }
}
