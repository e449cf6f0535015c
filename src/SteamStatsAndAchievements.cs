using UnityEngine;
using Steamworks;

//
// A handy behaviour to unlock achievements and store statistics
//
public class SteamStatsAndAchievements : MonoBehaviour
{

    /// <summary>
    /// Compared against the game ID in each stats callback so callbacks for other apps are ignored.
    /// </summary>
    private CGameID m_GameID;

    private bool m_bRequestedStats;

    // True if the local user stats has been successfully obtained
    private bool m_bStatsValid;

    // true if any stats changed
    private bool m_bStoreStats;

    // callbacks
    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    /// <summary>
    /// Running play-time total in seconds, mirrored from the "secondsspend" Steam stat.
    /// </summary>
    private int secondsspend;

    private void OnEnable()
    {
        // Without Steam the callbacks are never registered and the fields stay at their defaults.
        if (!SteamManager.Initialized)
        {
            return;
        }

        m_GameID = new CGameID(SteamUtils.GetAppID());

        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);

        // These need to be reset to get the stats upon an Assembly reload in the Editor.
        m_bRequestedStats = false;
        m_bStatsValid = false;
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // Only callbacks for this app's own stats are handled.
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (pCallback.m_eResult == EResult.k_EResultOK)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                m_bStatsValid = true;
                // Seeds the local total from the stored stat so later additions start from the
                // server value.
                SteamUserStats.GetStat("secondsspend", out secondsspend);
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }
    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    /// <summary>
    /// Adds seconds to the stored play time; does nothing when Steam is not initialized.
    /// </summary>
    public void spendseconds(int seconds)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        // Re-reads the stat first so the addition applies to the current stored value, not a stale
        // copy.
        SteamUserStats.GetStat("secondsspend", out secondsspend);
        secondsspend += seconds;
        // update stats
        SteamUserStats.SetStat("secondsspend", secondsspend);
        // Sends the change to the server; the outcome arrives through OnUserStatsStored.
        SteamUserStats.StoreStats();

    }
    /// <summary>
    /// Unlike spendseconds, this does not check SteamManager.Initialized first.
    /// </summary>
    public void unlockachievement(string achievement)
    {
        SteamUserStats.SetAchievement(achievement);
        SteamUserStats.StoreStats();
    }
}
