// Stand-in for the Steam client behind Steamworks.NET (namespace Steamworks). Stats, achievements
// and workshop items are kept in a folder of files (SteamClient.folder, under the user's home by
// default); callbacks and call results run when SteamManager runs the callbacks, not inside the
// call that caused them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
    public static class SteamClient
    {
        /// <summary>The stand-in's folder: settings.txt, stats.txt, achievements.txt and workshop/.</summary>
        public static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".steam-standin");
        internal static uint appId;
        static ulong nextCall;
        static readonly List<KeyValuePair<ulong, object>> pending = new List<KeyValuePair<ulong, object>>();
        internal static readonly List<object> callbacks = new List<object>();
        internal static readonly Dictionary<ulong, object> callResults = new Dictionary<ulong, object>();
        internal static Dictionary<string, int> stats;
        internal static HashSet<string> achievements;

        // As Steam does for a game started outside the client, the app id comes from steam_appid.txt
        // in the working folder; without it the start fails.
        public static bool Init()
        {
            pending.Clear(); callbacks.Clear(); callResults.Clear();
            if (!File.Exists("steam_appid.txt")) return false;
            appId = uint.Parse(File.ReadAllText("steam_appid.txt").Trim());
            Directory.CreateDirectory(folder);
            // Stats load from stats.txt lines of name=value, where Steam fetches them from its
            // servers; a line with no '=' or a repeated name makes Init throw here.
            stats = ReadLines("stats.txt").Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
            achievements = new HashSet<string>(ReadLines("achievements.txt"));
            Post(new UserStatsReceived_t { m_eResult = EResult.k_EResultOK, m_nGameID = appId });
            return true;
        }

        static string[] ReadLines(string name)
        {
            string path = Path.Combine(folder, name);
            return File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Length > 0).ToArray() : new string[0];
        }

        internal static string Setting(string key, string fallback)
        {
            foreach (string line in ReadLines("settings.txt"))
                if (line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
            return fallback;
        }

        internal static void Post(object result) { pending.Add(new KeyValuePair<ulong, object>(0, result)); }

        internal static SteamAPICall_t Call(object result)
        {
            SteamAPICall_t call = new SteamAPICall_t { m_SteamAPICall = ++nextCall };
            pending.Add(new KeyValuePair<ulong, object>(call.m_SteamAPICall, result));
            return call;
        }

        internal static void SaveStats()
        {
            File.WriteAllLines(Path.Combine(folder, "stats.txt"), stats.Select(p => p.Key + "=" + p.Value).ToArray());
            File.WriteAllLines(Path.Combine(folder, "achievements.txt"), achievements.ToArray());
        }

        public static void RunCallbacks()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var p in due)
            {
                if (p.Key == 0) { foreach (object c in callbacks.ToArray()) ((ICallback)c).Dispatch(p.Value); continue; }
                object r;
                if (callResults.TryGetValue(p.Key, out r)) { callResults.Remove(p.Key); ((ICallback)r).Dispatch(p.Value); }
            }
        }
    }

    interface ICallback { void Dispatch(object result); }

    public sealed class Callback<T> : ICallback
    {
        public delegate void DispatchDelegate(T param);
        DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> c = new Callback<T> { func = func };
            SteamClient.callbacks.Add(c);
            return c;
        }

        void ICallback.Dispatch(object result) { if (result is T) func((T)result); }
    }

    public sealed class CallResult<T> : ICallback
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate func;

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T> { func = func }; }

        /// <summary>
        /// Setting a new call leaves any earlier call on this object still registered, so both
        /// results reach it; Steamworks.NET cancels the earlier one first.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            SteamClient.callResults[hAPICall.m_SteamAPICall] = this;
        }

        /// <summary>
        /// bIOFailure is always false in this stub, while Steam passes true when the call could not
        /// be completed.
        /// </summary>
        void ICallback.Dispatch(object result) { if (result is T && func != null) func((T)result, false); }
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
        public override string ToString() { return m_AppId.ToString(); }
    }

    public struct CGameID
    {
        ulong m_GameID;
        public CGameID(AppId_t nAppID) { m_GameID = nAppID.m_AppId; }
        public static explicit operator ulong(CGameID that) { return that.m_GameID; }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public struct PublishedFileId_t
    {
        public ulong m_PublishedFileId;
        public override string ToString() { return m_PublishedFileId.ToString(); }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
    }

    public struct UGCUpdateHandle_t
    {
        public ulong m_UGCUpdateHandle;
    }

    public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8, k_EResultFileNotFound = 9 }

    public enum EWorkshopFileType { k_EWorkshopFileTypeCommunity = 0, k_EWorkshopFileTypeFirst = 0 }

    public enum ERemoteStoragePublishedFileVisibility { k_ERemoteStoragePublishedFileVisibilityPublic = 0 }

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

    public struct CreateItemResult_t
    {
        public EResult m_eResult;
        public PublishedFileId_t m_nPublishedFileId;
    }

    public struct SubmitItemUpdateResult_t
    {
        public EResult m_eResult;
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() { return new AppId_t(SteamClient.appId); }
    }

    public static class SteamUser
    {
        /// <summary>
        /// The id comes from a steamid= line in settings.txt, or is 1 without one, instead of the
        /// signed-in account's id; the file is read again on each call.
        /// </summary>
        public static CSteamID GetSteamID() { return new CSteamID { m_SteamID = ulong.Parse(SteamClient.Setting("steamid", "1")) }; }
    }

    public static class SteamFriends
    {
        /// <summary>
        /// Prints the address to the console instead of opening it in the Steam overlay.
        /// </summary>
        public static void ActivateGameOverlayToWebPage(string pchURL) { Console.WriteLine("Steam overlay: " + pchURL); }
    }

    public static class SteamUserStats
    {
        public static bool GetStat(string pchName, out int pData)
        {
            return SteamClient.stats.TryGetValue(pchName, out pData);
        }

        /// <summary>
        /// Any name is stored and true is returned, where Steam returns false for a stat the app
        /// does not define; SetAchievement below accepts any achievement name in the same way.
        /// </summary>
        public static bool SetStat(string pchName, int nData) { SteamClient.stats[pchName] = nData; return true; }

        public static bool SetAchievement(string pchName) { SteamClient.achievements.Add(pchName); return true; }

        // Keeps the stats and achievements in the folder and answers through UserStatsStored_t.
        public static bool StoreStats()
        {
            SteamClient.SaveStats();
            SteamClient.Post(new UserStatsStored_t { m_eResult = EResult.k_EResultOK, m_nGameID = SteamClient.appId });
            return true;
        }
    }

    public static class SteamUGC
    {
        class Update { public ulong item; public string title, description, content, preview; public IList<string> tags; public ERemoteStoragePublishedFileVisibility visibility; }
        static readonly Dictionary<ulong, Update> updates = new Dictionary<ulong, Update>();
        static ulong nextHandle;

        static string workshop { get { return Path.Combine(SteamClient.folder, "workshop"); } }

        // A new item id for this app's id; an error result for another.
        public static SteamAPICall_t CreateItem(AppId_t nConsumerAppId, EWorkshopFileType eFileType)
        {
            if (nConsumerAppId.m_AppId != SteamClient.appId) return SteamClient.Call(new CreateItemResult_t { m_eResult = EResult.k_EResultInvalidParam });
            Directory.CreateDirectory(workshop);
            // The new id is the highest numbered folder in workshop plus one: with folders 3 and 7
            // the next is 8, and with none it is 1. Steam assigns ids itself.
            ulong id = 1 + Items().DefaultIfEmpty(0UL).Max();
            Directory.CreateDirectory(Path.Combine(workshop, id.ToString()));
            return SteamClient.Call(new CreateItemResult_t { m_eResult = EResult.k_EResultOK, m_nPublishedFileId = new PublishedFileId_t { m_PublishedFileId = id } });
        }

        static IEnumerable<ulong> Items()
        {
            if (!Directory.Exists(workshop)) return new ulong[0];
            ulong id;
            return Directory.GetDirectories(workshop).Select(Path.GetFileName).Where(n => ulong.TryParse(n, out id)).Select(ulong.Parse).OrderBy(n => n);
        }

        public static UGCUpdateHandle_t StartItemUpdate(AppId_t nConsumerAppId, PublishedFileId_t nPublishedFileID)
        {
            UGCUpdateHandle_t handle = new UGCUpdateHandle_t { m_UGCUpdateHandle = ++nextHandle };
            updates[handle.m_UGCUpdateHandle] = new Update { item = nPublishedFileID.m_PublishedFileId };
            return handle;
        }

        public static bool SetItemTitle(UGCUpdateHandle_t handle, string pchTitle) { updates[handle.m_UGCUpdateHandle].title = pchTitle; return true; }
        public static bool SetItemDescription(UGCUpdateHandle_t handle, string pchDescription) { updates[handle.m_UGCUpdateHandle].description = pchDescription; return true; }
        public static bool SetItemVisibility(UGCUpdateHandle_t handle, ERemoteStoragePublishedFileVisibility eVisibility) { updates[handle.m_UGCUpdateHandle].visibility = eVisibility; return true; }
        public static bool SetItemTags(UGCUpdateHandle_t updateHandle, IList<string> pTags) { updates[updateHandle.m_UGCUpdateHandle].tags = pTags; return true; }
        public static bool SetItemContent(UGCUpdateHandle_t handle, string pszContentFolder) { updates[handle.m_UGCUpdateHandle].content = pszContentFolder; return true; }
        public static bool SetItemPreview(UGCUpdateHandle_t handle, string pszPreviewFile) { updates[handle.m_UGCUpdateHandle].preview = pszPreviewFile; return true; }

        // Copies the content folder into the item's folder and the preview and details beside it;
        // an error result when the content folder does not exist.
        public static SteamAPICall_t SubmitItemUpdate(UGCUpdateHandle_t handle, string pchChangeNote)
        {
            Update u = updates[handle.m_UGCUpdateHandle];
            if (u.content == null || !Directory.Exists(u.content)) return SteamClient.Call(new SubmitItemUpdateResult_t { m_eResult = EResult.k_EResultFileNotFound });
            string item = Path.Combine(workshop, u.item.ToString());
            Copy(u.content, item);
            if (u.preview != null && File.Exists(u.preview)) File.Copy(u.preview, item + ".preview" + Path.GetExtension(u.preview), true);
            File.WriteAllLines(item + ".txt", new[] { "title=" + u.title, "description=" + u.description, "tags=" + string.Join(",", (u.tags ?? new string[0]).ToArray()), "visibility=" + u.visibility, "changenote=" + pchChangeNote });
            return SteamClient.Call(new SubmitItemUpdateResult_t { m_eResult = EResult.k_EResultOK });
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
        }

        // The subscribed items are the items in the workshop folder.
        public static uint GetNumSubscribedItems() { return (uint)Items().Count(); }

        public static uint GetSubscribedItems(PublishedFileId_t[] pvecPublishedFileID, uint cMaxEntries)
        {
            uint n = 0;
            foreach (ulong id in Items())
            {
                if (n >= cMaxEntries) break;
                pvecPublishedFileID[n++] = new PublishedFileId_t { m_PublishedFileId = id };
            }
            return n;
        }

        /// <summary>
        /// cchFolderSize is ignored and pchFolder gets the whole path, where Steamworks.NET cuts it
        /// to that many characters.
        /// </summary>
        public static bool GetItemInstallInfo(PublishedFileId_t nPublishedFileID, out ulong punSizeOnDisk, out string pchFolder, uint cchFolderSize, out uint punTimeStamp)
        {
            string item = Path.Combine(workshop, nPublishedFileID.m_PublishedFileId.ToString());
            punSizeOnDisk = 0; punTimeStamp = 0; pchFolder = null;
            if (!Directory.Exists(item)) return false;
            pchFolder = item;
            foreach (string f in Directory.GetFiles(item, "*", SearchOption.AllDirectories)) punSizeOnDisk += (ulong)new FileInfo(f).Length;
            punTimeStamp = (uint)(Directory.GetLastWriteTimeUtc(item) - new DateTime(1970, 1, 1)).TotalSeconds;
            return true;
        }
    }
}
