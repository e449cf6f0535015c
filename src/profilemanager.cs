/*
 * Keeps completion records for 30 levels in a binary file under the user's Documents folder and
 * unlocks achievements when a level is finished. Awake, only in the main menu, writes a default
 * record set if the file is missing and loads it into outdata. Every read of the file deserializes
 * through profilebinder. savedata takes a 1-based level number and compares the run held in the
 * scene's manager with the stored record. It rewrites the file only when the run counts as better,
 * then checks the all-levels and per-level achievements.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using UnityEngine.UI;
 
public class profilemanager : MonoBehaviour {

    private string mydocuments;
    private string savepath;
    /// <summary>
    /// Set in Start, which runs after Awake; savedata reads the run's seconds and times from it, so
    /// savedata must not be called before Start.
    /// </summary>
    private manager manager;


    // Object to store our data
    [System.Serializable]
    public class profile {
        /// <summary>
        /// Each array holds one slot per level at index level number minus 1; levels stores the
        /// number itself, 1 to 30.
        /// </summary>
        public int[] levels = new int[30];
        public bool[] completed = new bool[30];
        public bool[] secondsbonus = new bool[30];
        public bool[] timebonus = new bool[30];
        /// <summary>
        /// seconds and time keep the allowed seconds and due time of the saved run; secondsspend
        /// and timespend keep what that run used, and savedata compares a new run against these.
        /// </summary>
        public int[] seconds = new int[30];
        public float[] time = new float[30];
        public int[] secondsspend = new int[30];
        public float[] timespend = new float[30];
    }
    /// <summary>
    /// Copy of the file as last read; it is refreshed only by getdata, which Awake calls only in
    /// the main menu.
    /// </summary>
    public profile outdata;

    // only lets the save file resolve to the profile type
    private sealed class profilebinder : SerializationBinder {
        /// <summary>
        /// Consulted by BinaryFormatter while it resolves a type from the stream. The profile name
        /// maps to this class; any other name throws SerializationException, which aborts the
        /// Deserialize call.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(profile).FullName) {
                return typeof(profile);
            }
            throw new SerializationException("unexpected type in save file: " + typeName);
        }
    }


    void Start() {
        manager = GameObject.Find("Manager").GetComponent<manager>();
    }

	void Awake () {
        mydocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        savepath = mydocuments + @"\TortaRio\TimeinTime\save\profile.at";

        // Outside the main menu nothing is read here, and outdata is not loaded from disk until
        // savedata calls getdata.
        if (Application.loadedLevelName == "mainmenu") {
            if (!File.Exists(savepath)) { //create data file if not exists
                Directory.CreateDirectory(Path.GetDirectoryName(savepath));
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(savepath, FileMode.Create);
                profile data = new profile();

                // Default record: level numbers 1 to 30, nothing completed, every score zero.
                for (int i = 0; i < 30; i++) { //set 30 standard save boxes
                    data.levels[i] = (1 + i);
                    data.completed[i] = false;
                    data.secondsbonus[i] = false;
                    data.timebonus[i] = false;
                    data.seconds[i] = 0;
                    data.time[i] = 0;
                    data.secondsspend[i] = 0;
                    data.timespend[i] = 0;
                }
                bf.Serialize(file, data); // Standard save command
                file.Close();
            }
            getdata();
        }
    }

    public void savedata(int level) { //called when completed level
        // Converts the 1-based level to an array index; only levels 1 to 30 stay in range.
        level -= 1;
        // Loads the stored record into outdata for the comparison below.
        getdata();

        //check if new score is higher than the old one
        bool savenecessary = false;
        // Seconds spent are levelseconds - secondsleft; 30 allowed with 22 left means 8 spent. A
        // first completion always saves.
        if (outdata.completed[level] == false) {
            savenecessary = true;
        } else {
            // When the record already has both bonuses, the run saves only if neither spent
            // seconds nor time is worse, ties included. A stored 8 s / 12.0 against a run of 8 s /
            // 11.5 saves.
            if (outdata.secondsbonus[level] == true && outdata.timebonus[level] == true && outdata.secondsspend[level] >= manager.levelseconds - manager.secondsleft && outdata.timespend[level] >= manager.time) {
                savenecessary = true;
            } else if (outdata.secondsbonus[level] == true && outdata.timebonus[level] == true && (outdata.secondsspend[level] < manager.levelseconds - manager.secondsleft || outdata.timespend[level] < manager.time)) {
            } else if (outdata.secondsbonus[level] == false || outdata.timebonus[level] == false) {
                // When the record lacks a bonus, the run saves if either spent seconds or time is
                // strictly lower, even when the other measure got worse.
                if (outdata.secondsspend[level] > manager.levelseconds - manager.secondsleft || outdata.timespend[level] > manager.time) {
                    savenecessary = true;
                }

            }
        }
        if (savenecessary == true) {  //save if necessary
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new profilebinder();
            // Reads the file again instead of reusing outdata, then reopens it with FileMode.Open
            // and serializes the updated record over the old content.
            FileStream file = File.Open(savepath, FileMode.Open);
            profile data = (profile)bf.Deserialize(file);
            file.Close();
            file = File.Open(savepath, FileMode.Open);

            data.completed[level] = true;
            // The seconds bonus needs spent seconds of at most a third of levelseconds, using
            // integer division: 30 allowed gives a limit of 10, and 10 allowed gives 3.
            if (manager.levelseconds - manager.secondsleft <= manager.levelseconds / 3) {
                data.secondsbonus[level] = true;
            } else {
                data.secondsbonus[level] = false;
            }
            // The time bonus needs time strictly below duetime; an equal time does not count.
            if (manager.time < manager.duetime) {
                data.timebonus[level] = true;
            } else {
                data.timebonus[level] = false;
            }
            // Stores the limits that applied to this run next to what it used; outdata.time later
            // reads back this duetime.
            data.seconds[level] = manager.levelseconds;
            data.time[level] = manager.duetime;
            data.secondsspend[level] = manager.levelseconds - manager.secondsleft;
            data.timespend[level] = manager.time;
            bf.Serialize(file, data); // Standard save command
            file.Close();

            // Reloads outdata so the all-levels check sees the level just saved.
            getdata();

            // All 30 levels must be completed. The same check runs in the else branch on the
            // record loaded at the start, so it fires whether or not this run was saved.
            bool allcompleted = true; //check if all levels completed
            for (int i = 0; i < 30; i++) {
                if (outdata.completed[i] == false) {
                    allcompleted = false;
                }
            }
            if (allcompleted == true) {
                GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_BEAT_ALL_LEVELS");
            }
        } else {
            bool allcompleted = true; //check if all levels completed
            for (int i = 0; i < 30; i++) {
                if (outdata.completed[i] == false) {
                    allcompleted = false;
                }
            }
            if (allcompleted == true) {
                GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_BEAT_ALL_LEVELS");
            }
        }

        //get achievements
        if (manager.levelseconds - manager.secondsleft <= manager.levelseconds / 3 && manager.time < manager.duetime) {
            // Mastery depends only on this run, needing both the one-third seconds rule and a time
            // under duetime, whether or not the record was saved; level+1 picks the matching
            // ACH_MASTER_LEVEL_n.
            switch (level+1) {
                case 1:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_1");
                    break;
                case 2:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_2");
                    break;
                case 3:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_3");
                    break;
                case 4:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_4");
                    break;
                case 5:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_5");
                    break;
                case 6:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_6");
                    break;
                case 7:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_7");
                    break;
                case 8:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_8");
                    break;
                case 9:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_9");
                    break;
                case 10:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_10");
                    break;
                case 11:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_11");
                    break;
                case 12:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_12");
                    break;
                case 13:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_13");
                    break;
                case 14:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_14");
                    break;
                case 15:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_15");
                    break;
                case 16:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_16");
                    break;
                case 17:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_17");
                    break;
                case 18:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_18");
                    break;
                case 19:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_19");
                    break;
                case 20:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_20");
                    break;
                case 21:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_21");
                    break;
                case 22:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_22");
                    break;
                case 23:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_23");
                    break;
                case 24:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_24");
                    break;
                case 25:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_25");
                    break;
                case 26:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_26");
                    break;
                case 27:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_27");
                    break;
                case 28:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_28");
                    break;
                case 29:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_29");
                    break;
                case 30:
                    GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_MASTER_LEVEL_30");
                    break;

            }
        }
        // Requires finishing with exactly zero seconds left.
        if (manager.secondsleft == 0) {
            GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_BEAT_LEVEL_WITH_0_SEC");
        }
        // Fires when the time falls in the last second before the stored due time, such as due 20
        // and time 19.4. After a save, outdata.time holds this run's duetime; otherwise it holds
        // the previously stored one.
        if (manager.time > outdata.time[level] - 1 && manager.time < outdata.time[level]) {
            GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_BEAT_WITH_MILLISECONDS");
        }


    }


    /// <summary>
    /// Opens the save file and deserializes it into outdata. The finally closes the stream even
    /// when the binder or formatter throws, and the exception still reaches the caller. A missing
    /// file makes File.Open throw.
    /// </summary>
    private void getdata() { //get data 
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new profilebinder();
        FileStream file = File.Open(savepath, FileMode.Open);
        try {
            outdata = (profile)bf.Deserialize(file);
        } finally {
            file.Close();
        }
    }
}
