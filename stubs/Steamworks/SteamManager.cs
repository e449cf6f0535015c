// Stand-in for Steamworks.NET's SteamManager script: starts the Steam stand-in in Awake, keeps
// itself across scene loads and runs the Steam callbacks in its Update.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    static bool initialized;

    public static bool Initialized { get { return initialized && instance; } }

    void Awake()
    {
        if (instance) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamClient.Init();
        if (!initialized) Debug.Log("[Steamworks.NET] SteamAPI_Init() failed.");
    }

    void Update()
    {
        if (initialized) SteamClient.RunCallbacks();
    }
}
