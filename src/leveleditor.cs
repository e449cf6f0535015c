/*
 * Runs a Unity level editor scene or, when isloader is set, loads a saved custom level. In editor
 * mode it pauses time and scrolls the editor camera when the mouse touches a screen edge. On save
 * it walks the children of ten named scene containers and turns their names, colors, link ids and
 * positions into parallel arrays of a serializable record, written with BinaryFormatter to
 * title\title.at under the user's Documents folder. In loader mode Awake takes the title from
 * PlayerPrefs, deserializes that record and passes every array to the clloader component. When the
 * workshop toggle is on, a save activates a screenshot camera, and sendtoworkshop then chains
 * Steam UGC calls: create item, start update, set metadata, submit, show the result.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;


public class leveleditor : MonoBehaviour
{
    /// <summary>
    /// True while the editor panel and edge scrolling are live; savelevelui clears it, while
    /// savelevel, enableeditor and the save panel's back button in leveleditorsaveui set it again.
    /// </summary>
    public bool iseditoractive = true;
    /// <summary>
    /// Names both the level's subfolder and its file, so one title maps to exactly one path; in
    /// loader mode Awake fills it from PlayerPrefs before calling Load.
    /// </summary>
    private string title = "default";
    /// <summary>
    /// Set in the inspector; Awake, Start and Update branch on it to act either as the editor or as
    /// the loader.
    /// </summary>
    public bool isloader;

    public InputField leveltitle;
    /// <summary>
    /// Read only by savelevel: levelseconds and leveldueseconds must hold integer text and
    /// leveltime float text, or be blank.
    /// </summary>
    public InputField levelseconds;
    public InputField leveldueseconds;
    public InputField leveltime;
    /// <summary>
    /// Read by sendtoworkshop as the workshop item's title and description.
    /// </summary>
    public InputField wotitle;
    public InputField wodesc;

    public GameObject grid;

    /// <summary>
    /// Scene containers found by name in Start, in editor mode only; savelevel reads their
    /// children, so it depends on Start having run.
    /// </summary>
    private GameObject StaticEnvironment;
    private GameObject Functionals;
    private GameObject bFunctionals;
    private GameObject timers;
    private GameObject keytimers;
    private GameObject keys;
    private GameObject warps;
    private GameObject coils;
    private GameObject texts;
    private GameObject atpoints;

    public GameObject sscam;
    public GameObject workshopui;

    public Camera editorcamera;
    public GameObject editorui;
    public GameObject saveui;
    public GameObject setsecandtimeui;
    /// <summary>
    /// Ends with a backslash; every level path is built as customlevelspath + title + "\\" + title
    /// + ".at".
    /// </summary>
    string customlevelspath;

    /// <summary>
    /// Kept by setsecandtime between openings of its panel; zero counts as unset, so
    /// setsecandtimebutton does not prefill that field.
    /// </summary>
    float duetime;
    int seconds;
    int dueseconds;

    /// <summary>
    /// Saved record. Within each group, index i of every array describes the same scene object.
    /// tico has 10 color slots and cfun/cfuco have 13; a slot with no matching object stays null.
    /// Positions are Vector3 strings.
    /// </summary>
    [System.Serializable] private class customlevel
    {
        public string title;
        public int levelseconds;
        public int duelevelseconds;
        public float dueleveltime;

        public string[] sen;
        public string[] seco;

        public string[] bfun;
        public string[] bfuco;

        public string[] atpco;

        public string[] tico;
        public string[] ketico;

        public string[] cfun;
        public string[] cfuco;

        public string[] ken;
        public string[] keco;

        /// <summary>
        /// Warp group: position, color, and the id and target id read from each warp's warpline.
        /// </summary>
        public string[] warpco;
        public string[] warpc;
        public int[] bwarpid;
        public int[] bwarpto;

        /// <summary>
        /// Coil group: name, position, color, and coilline id and target; coilc stays null for
        /// coils named "ss(Clone)".
        /// </summary>
        public string[] coiln;
        public string[] coilco;
        public string[] coilc;
        public int[] coilid;
        public int[] coilto;

        public string[] textco;
        public string[] textt;
    }

    // only the level type may be read back from a level file
    private class customlevelbinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// Matches on the full type name alone and ignores the assembly name; any other type
        /// throws, the exception leaves Deserialize and Load, and the file is still closed by
        /// Load's finally block.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName){
            if(typeName == typeof(customlevel).FullName){
                return typeof(customlevel);
            }
            throw new System.Runtime.Serialization.SerializationException("unexpected type in custom level: " + typeName);
        }
    }

    void Awake(){
        // Pauses time-scaled updates in both modes; enableeditor sets it to zero again whenever
        // the editor reopens.
        Time.timeScale = 0;

        // Built from the current user's Documents folder with Windows-style separators.
        customlevelspath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customlevels\\";

        if(isloader == false){
            enableeditor();
            Cursor.visible = true;

            // The music manager is optional; its scene-load hook runs only when an object with
            // that name exists.
            if(GameObject.Find("musicmanager")){
                GameObject.Find("musicmanager").GetComponent<musicsync>().onsceneload();
            }
        }
        else{
            Cursor.visible = false;
            title = PlayerPrefs.GetString("customlevelname");
            Load();
        }
    }

    void Start(){
        if(isloader == false){
            // GameObject.Find returns only active objects, so a container that is missing or
            // inactive leaves its field null.
            StaticEnvironment = GameObject.Find("StaticEnvironment");
            Functionals = GameObject.Find("Functionals");
            bFunctionals = GameObject.Find("bFunctionals");
            timers = GameObject.Find("timers");
            keytimers = GameObject.Find("keytimers");
            keys = GameObject.Find("keys");
            warps = GameObject.Find("warps");
            coils = GameObject.Find("coils");
            texts = GameObject.Find("texts");
            atpoints = GameObject.Find("atpoints");
        }
    }

    void Update(){
        if(isloader == false){
            // Return reopens the editor only while it is inactive; while it is active, neither
            // branch does anything.
            if(Input.GetKeyDown(KeyCode.Return) == true && iseditoractive == true && GameObject.Find("editorgui").transform.FindChild("textinput").gameObject.active == false){
            }
            else if(Input.GetKeyDown(KeyCode.Return) == true && iseditoractive == false){
                enableeditor();
            }

            if(iseditoractive == true){
                // Scrolls when the mouse is within 0.5% of an edge; on a 1920-pixel-wide screen
                // that means x above 1910.4 or below 9.6.
                if((Input.mousePosition.x > Screen.width * .995f)){
                    // The bound is checked before the 0.2-unit move, so the camera can stop just
                    // past ±300, for example at 300.2 after starting from 300.0.
                    if(editorcamera.transform.position.x < 300){
                        editorcamera.transform.Translate (0.2f ,0,0);
                    }
                }
                else if((Input.mousePosition.x < Screen.width * .005f)){
                    if(editorcamera.transform.position.x > -300){
                        editorcamera.transform.Translate (-0.2f ,0,0);
                    }
                }

                if((Input.mousePosition.y > Screen.height * .995f)){
                    if(editorcamera.transform.position.y < 300){
                        editorcamera.transform.Translate (0 ,0.2f,0);
                    }
                }
                else if((Input.mousePosition.y < Screen.height * .005f)){
                    if(editorcamera.transform.position.y > -300){
                        editorcamera.transform.Translate (0 ,-0.2f,0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the editor panel and shows the save panel; clearing iseditoractive stops edge
    /// scrolling while the player types.
    /// </summary>
    public void savelevelui(){
        editorui.SetActive(false);
        saveui.SetActive(true);
        iseditoractive = false;
    }

    /// <summary>
    /// Reads every container's children, fills the record's arrays and the timing values from the
    /// input fields, then overwrites title\title.at; afterwards it either starts the workshop
    /// screenshot step or shows the saved message.
    /// </summary>
    public void savelevel(){
        title = leveltitle.text;

        int sencount = StaticEnvironment.transform.childCount;
        int fcount = Functionals.transform.childCount;
        int bfcount = bFunctionals.transform.childCount;
        int keycount = keys.transform.childCount;
        int tcount = timers.transform.childCount;
        int wcount = warps.transform.childCount;
        int ccount = coils.transform.childCount;
        int tccount = texts.transform.childCount;
        int ktcount = keytimers.transform.childCount;
        int atpcount = atpoints.transform.childCount;

        string[] sencs = new string[sencount];
        string[] secos = new string[sencount];

        string[] bfuncs = new string[bfcount];
        string[] bfucos = new string[bfcount];

        string[] atpcos = new string[atpcount];

        // Timers are stored by color slot, not by child order, so this array always has 10 entries
        // whatever the timer count.
        string[] ticos = new string[10];
        string[] ketics = new string[ktcount];

        // Thirteen slots: ten plain colors followed by three key colors.
        string[] cfuncs = new string[13];
        string[] cfucos = new string[13];

        string[] kencs = new string[keycount];
        string[] keucos = new string[keycount];
        
        string[] warpcos = new string[wcount];
        string[] warpcs = new string[wcount];
        int[] warpids = new int[wcount];
        int[] warptos = new int[wcount];

        string[] coilns = new string[ccount];
        string[] coilcos = new string[ccount];
        string[] coilcs = new string[ccount];
        int[] coilids = new int[ccount];
        int[] coiltos = new int[ccount];

        string[] textcos = new string[tccount];
        string[] textts = new string[tccount];

        // G4 keeps four significant digits per component, so a child at (123.456, 0.5, 0) is saved
        // as "(123.5, 0.5, 0)".
        for(int i = 0; i < sencount; i++){
            sencs[i] = StaticEnvironment.transform.GetChild(i).name;
            secos[i] = StaticEnvironment.transform.GetChild(i).position.ToString("G4");
        }
        for(int i = 0; i < bfcount; i++){
            bfuncs[i] = bFunctionals.transform.GetChild(i).name;
            bfucos[i] = bFunctionals.transform.GetChild(i).position.ToString("G4");
        }
        for(int i = 0; i < atpcount; i++){
            atpcos[i] = atpoints.transform.GetChild(i).transform.position.ToString("G4");
        }

        // Each timer needs a lecolormanager. The color picks the slot; when two timers share a
        // color the later child overwrites the earlier one, and a color matching none of the ten
        // names is not saved.
        for(int l = 0; l < tcount; l++){
            if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "red"){
                ticos[0] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "magenta"){
                ticos[1] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "blue"){
                ticos[2] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "cyan"){
                ticos[3] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "green"){
                ticos[4] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "yellow"){
                ticos[5] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "orange"){
                ticos[6] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "brown"){
                ticos[7] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "skin"){
                ticos[8] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
            else if(timers.transform.GetChild(l).GetComponent<lecolormanager>().color == "pink"){
                ticos[9] = timers.transform.GetChild(l).transform.position.ToString("G4");
            }
        }

        for(int l = 0; l < ktcount; l++){
            ketics[l] = keytimers.transform.GetChild(l).transform.position.ToString("G4");
        }

        // Same slot rule as the timers, with keyred, keygreen and keyblue in slots 10 to 12; the
        // name is kept along with the position.
        for(int i = 0; i < fcount; i++){
            if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "red"){
                cfuncs[0] = Functionals.transform.GetChild(i).name;
                cfucos[0] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "magenta"){
                cfuncs[1] = Functionals.transform.GetChild(i).name;
                cfucos[1] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "blue"){
                cfuncs[2] = Functionals.transform.GetChild(i).name;
                cfucos[2] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "cyan"){
                cfuncs[3] = Functionals.transform.GetChild(i).name;
                cfucos[3] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "green"){
                cfuncs[4] = Functionals.transform.GetChild(i).name;
                cfucos[4] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "yellow"){
                cfuncs[5] = Functionals.transform.GetChild(i).name;
                cfucos[5] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "orange"){
                cfuncs[6] = Functionals.transform.GetChild(i).name;
                cfucos[6] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "brown"){
                cfuncs[7] = Functionals.transform.GetChild(i).name;
                cfucos[7] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "skin"){
                cfuncs[8] = Functionals.transform.GetChild(i).name;
                cfucos[8] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "pink"){
                cfuncs[9] = Functionals.transform.GetChild(i).name;
                cfucos[9] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "keyred"){
                cfuncs[10] = Functionals.transform.GetChild(i).name;
                cfucos[10] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "keygreen"){
                cfuncs[11] = Functionals.transform.GetChild(i).name;
                cfucos[11] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
            else if(Functionals.transform.GetChild(i).GetComponent<lecolormanager>().color == "keyblue"){
                cfuncs[12] = Functionals.transform.GetChild(i).name;
                cfucos[12] = Functionals.transform.GetChild(i).transform.position.ToString("G4");
            }
       }
        
        for(int i = 0; i < keycount; i++){
            kencs[i] = keys.transform.GetChild(i).name;
            keucos[i] = keys.transform.GetChild(i).position.ToString("G4");
        }

        // Every warp child must carry both lecolormanager and warpline.
        for(int i = 0; i < wcount; i++){
            warpcos[i] = warps.transform.GetChild(i).transform.position.ToString("G4");
            warpcs[i] = warps.transform.GetChild(i).GetComponent<lecolormanager>().color;
            warpids[i] = warps.transform.GetChild(i).GetComponent<warpline>().id;
            warptos[i] = warps.transform.GetChild(i).GetComponent<warpline>().to;
        }

        for(int i = 0; i < ccount; i++){
            coilns[i] = coils.transform.GetChild(i).name;
            coilcos[i] = coils.transform.GetChild(i).transform.position.ToString("G4");

            // Coils named "ss(Clone)" are not asked for a color, so their coilc entry stays null.
            if(coils.transform.GetChild(i).name != "ss(Clone)"){
                coilcs[i] = coils.transform.GetChild(i).GetComponent<lecolormanager>().color;
            }

            // Every coil, including "ss(Clone)", must carry a coilline.
            coilids[i] = coils.transform.GetChild(i).GetComponent<coilline>().id;
            coiltos[i] = coils.transform.GetChild(i).GetComponent<coilline>().to;
        }
        for(int i = 0; i < tccount; i++){
            textcos[i] = texts.transform.GetChild(i).transform.position.ToString("G4");
            textts[i] = texts.transform.GetChild(i).GetComponent<letextprefab>().text;
        }

        BinaryFormatter bf = new BinaryFormatter();
        // Does nothing when the folder already exists; the title is used as given in both the
        // folder and the file name.
        Directory.CreateDirectory(customlevelspath + title + "\\");
        
        customlevel level = new customlevel();
        level.title = title;
        // Empty fields save as 0; non-numeric text makes int.Parse or float.Parse throw before
        // the file is opened, so an earlier level saved under this title is kept.
        if(levelseconds.text != string.Empty){
            level.levelseconds = int.Parse(levelseconds.text);
        }
        else{
            level.levelseconds = 0;
        }
        if(leveldueseconds.text != string.Empty){
            level.duelevelseconds = int.Parse(leveldueseconds.text);
        }
        else{
            level.duelevelseconds = 0;
        }
        if(leveltime.text != string.Empty){
            level.dueleveltime = float.Parse(leveltime.text);
        }
        else{
            level.dueleveltime = 0;
        }

        level.sen = sencs;
        level.seco = secos;
        level.bfun = bfuncs;
        level.bfuco = bfucos;

        level.atpco = atpcos;

        level.tico = ticos;
        level.ketico = ketics;

        level.cfun = cfuncs;
        level.cfuco = cfucos;

        level.ken = kencs;
        level.keco = keucos;

        level.warpco = warpcos;
        level.warpc = warpcs;
        level.bwarpid = warpids;
        level.bwarpto = warptos;

        level.coiln = coilns;
        level.coilco = coilcos;
        level.coilc = coilcs;
        level.coilid = coilids;
        level.coilto = coiltos;

        level.textco = textcos;
        level.textt = textts;

        // FileMode.Create truncates an existing file; the handle is closed even if Serialize throws.
        FileStream file = File.Open(customlevelspath + title + "\\" + title + ".at", FileMode.Create);
        try{
            bf.Serialize(file, level);
        }
        finally{
            file.Close();
        }

        Debug.Log("level saved to" + customlevelspath + title + "\\" + title + ".at");
        editorui.SetActive(true);
        saveui.SetActive(false);
        iseditoractive = true;
        // The screenshot camera receives the level folder, not the .at file.
        if(saveui.transform.FindChild("sendtoworkshop").GetComponent<Toggle>().isOn){
            sscam.SetActive(true);
            sscam.GetComponent<lesscam>().contentpath = customlevelspath + title;
        }
        else{
            // Without the workshop step, only the saved message is shown.
            GameObject.Find("editorgui").transform.FindChild("levelsaved").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the timing panel, prefilling only the values that are non-zero; otherwise the field
    /// keeps whatever text it had.
    /// </summary>
    public void setsecandtimebutton(){
        if(duetime != 0){
            setsecandtimeui.transform.FindChild("time").GetComponent<InputField>().text = duetime.ToString();
        }
        if(seconds != 0){
            setsecandtimeui.transform.FindChild("seconds").GetComponent<InputField>().text = seconds.ToString();
        }
        if(dueseconds != 0){
            setsecandtimeui.transform.FindChild("dueseconds").GetComponent<InputField>().text = dueseconds.ToString();
        }

        setsecandtimeui.SetActive(true);
    }
    /// <summary>
    /// A blank field keeps the previous value. Non-numeric text throws from Parse before the panel
    /// closes and before playlevel runs.
    /// </summary>
    public void setsecandtime(){
        if(setsecandtimeui.transform.FindChild("time").GetComponent<InputField>().text != string.Empty){
            duetime = float.Parse(setsecandtimeui.transform.FindChild("time").GetComponent<InputField>().text);
        }
        if(setsecandtimeui.transform.FindChild("seconds").GetComponent<InputField>().text != string.Empty){
            seconds = int.Parse(setsecandtimeui.transform.FindChild("seconds").GetComponent<InputField>().text);
        }
        if(setsecandtimeui.transform.FindChild("dueseconds").GetComponent<InputField>().text != string.Empty){
            dueseconds = int.Parse(setsecandtimeui.transform.FindChild("dueseconds").GetComponent<InputField>().text);
        }

        setsecandtimeui.SetActive(false);
        playlevel();
     }

    /// <summary>
    /// Reverses savelevelui and shows the camera, editor panel and grid again; it also re-pauses
    /// time and shows the cursor.
    /// </summary>
    void enableeditor(){
        iseditoractive = true;
        editorcamera.gameObject.SetActive(true);
        editorui.SetActive(true);
        grid.SetActive(true);

        Time.timeScale = 0;

        Cursor.visible = true;
    }

    /// <summary>
    /// Deserializes title\title.at, copies every field into the clloader on this object, then calls
    /// startload. When the file does not exist, nothing happens and clloader is left untouched.
    /// </summary>
    public void Load(){
        Debug.Log("custom level loader called.. searching for: " + customlevelspath + title + "\\" + title + ".at");

        if (File.Exists(customlevelspath+ title + "\\" + title + ".at")){
            Debug.Log("custom level found! extracting files..");
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new customlevelbinder();
            // The finally block closes the stream whether Deserialize succeeds or throws.
            FileStream file = File.Open(customlevelspath + title + "\\" + title + ".at", FileMode.Open);
            customlevel level;
            try{
                level = (customlevel)bf.Deserialize(file);
            }
            finally{
                file.Close();
            }

            // clloader must sit on this same GameObject; the arrays are handed over as references,
            // not copied.
            clloader l = GetComponent<clloader>();

            l.title = level.title;
            l.levelseconds = level.levelseconds;
            l.duelevelseconds = level.duelevelseconds;
            l.dueleveltime = level.dueleveltime;

            l.sen = level.sen;
            l.seco = level.seco;
            l.bfun = level.bfun;
            l.bfuco = level.bfuco;

            l.atpco = level.atpco;

            l.tico = level.tico;
            l.ketico = level.ketico;

            l.cfun = level.cfun;
            l.cfuco = level.cfuco;

            l.ken = level.ken;
            l.keco = level.keco;

            l.warpco = level.warpco;
            l.warpc = level.warpc;
            l.bwarpid = level.bwarpid;
            l.bwarpto = level.bwarpto;

            l.coiln = level.coiln;
            l.coilco = level.coilco;
            l.coilc = level.coilc;
            l.coilid = level.coilid;
            l.coilto = level.coilto;

            l.textco = level.textco;
            l.textt = level.textt;

            // Runs only after all fields are assigned, so startload sees the complete level.
            l.startload();
        }
    }

    /// <summary>
    /// Only shows the preparing-content panel.
    /// </summary>
    public void playlevel(){
        GameObject.Find("editorgui").transform.FindChild("preparingcontent").gameObject.SetActive(true);
    }

    //workshop
    public void sendtoworkshop(string contentpath, string sspath){
        // Captures the paths and text before newitem starts the asynchronous chain, because
        // OnUpdateItem reads these fields later, once the create call has returned.
        editorui.SetActive(true);
        workshopcontentpath = contentpath;
        workshoppreviewpath = sspath;
        workshoptitle = wotitle.text;
        workshopdescription = wodesc.text;
        newitem();
    }

    string workshopcontentpath;
    string workshoppreviewpath;
    string workshopdescription;
    string workshoptitle;
    // Game identifier
    private CGameID m_GameID;

    /// <summary>
    /// Created in OnEnable only when Steam is initialized; newitem and OnUpdateItem use them to
    /// route each async result to its handler.
    /// </summary>
    private CallResult<CreateItemResult_t> OnCreateItemResultCallResult;
    private CallResult<SubmitItemUpdateResult_t> OnSubmitItemUpdateResultCallResult;
    /// <summary>
    /// Set in OnCreateItemResult and used by OnUpdateItem for all metadata calls and the submit.
    /// </summary>
    private UGCUpdateHandle_t m_UGCUpdateHandle;
    private AppId_t appid;
    private PublishedFileId_t PublishedFileId;

    // Steam app id of the game
    private const uint steamappid = 474830;

    void OnEnable()
    {
        if (!SteamManager.Initialized) { return; }

        // Built from the running app's id, while appid below comes from the constant.
        m_GameID = new CGameID(SteamUtils.GetAppID());

        OnCreateItemResultCallResult = CallResult<CreateItemResult_t>.Create(OnCreateItemResult);
        OnSubmitItemUpdateResultCallResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItemUpdateResult);

        appid = new AppId_t(steamappid);
    }
    /// <summary>
    /// Starts creating a community workshop item; the result arrives later in OnCreateItemResult.
    /// </summary>
    void newitem(){
        SteamAPICall_t handle = SteamUGC.CreateItem(appid, EWorkshopFileType.k_EWorkshopFileTypeCommunity);
        OnCreateItemResultCallResult.Set(handle);
    }
    /// <summary>
    /// On success, stores the new item id, opens an update handle on it and fills it in at once; on
    /// failure, only logs the result.
    /// </summary>
    void OnCreateItemResult(CreateItemResult_t pCallback, bool bIOFailure)
    {
        if (!SteamManager.Initialized) { return; }

        if (pCallback.m_eResult == EResult.k_EResultOK)
        {
            Debug.Log("id created:" + pCallback.m_nPublishedFileId);
            PublishedFileId = pCallback.m_nPublishedFileId;

            m_UGCUpdateHandle = SteamUGC.StartItemUpdate(appid, PublishedFileId);
            OnUpdateItem();
        }
        else
        {
            Debug.Log("id creation failed," + pCallback.m_eResult);
        }
    }
    /// <summary>
    /// Applies title, description, public visibility, tags, content folder and preview image to the
    /// open handle, submits it, and shows the uploading panel until the submit result arrives.
    /// </summary>
    void OnUpdateItem()
    {
        SteamUGC.SetItemTitle(m_UGCUpdateHandle, workshoptitle);
        SteamUGC.SetItemDescription(m_UGCUpdateHandle, workshopdescription);
        SteamUGC.SetItemVisibility(m_UGCUpdateHandle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
        SteamUGC.SetItemTags(m_UGCUpdateHandle, tags);  
        SteamUGC.SetItemContent(m_UGCUpdateHandle, workshopcontentpath);
        SteamUGC.SetItemPreview(m_UGCUpdateHandle, workshoppreviewpath);
        // The second argument is the change note stored with this update.
        SteamAPICall_t handle = SteamUGC.SubmitItemUpdate(m_UGCUpdateHandle, "created");
        OnSubmitItemUpdateResultCallResult.Set(handle);
        Debug.Log("submititem");

        workshopui.transform.FindChild("leveluploading").gameObject.SetActive(true);
    }
    /// <summary>
    /// Replaces the uploading panel with either the uploaded panel or an error panel whose text
    /// carries the failing result code.
    /// </summary>
    void OnSubmitItemUpdateResult(SubmitItemUpdateResult_t pCallback, bool bIOFailure)
    {
        Debug.Log(pCallback.m_eResult);
        if (pCallback.m_eResult == EResult.k_EResultOK)
        {

            workshopui.transform.FindChild("leveluploading").gameObject.SetActive(false);
            workshopui.transform.FindChild("leveluploaded").gameObject.SetActive(true);
            Debug.Log("uploaded.");

            // Opens the Steam overlay on the new item's page, built from the id stored in
            // OnCreateItemResult.
            SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com/sharedfiles/filedetails/?id=" + PublishedFileId.ToString() +"&searchtext=");
        }
        else
        {
            workshopui.transform.FindChild("levelerror").transform.Find("Text").GetComponent<Text>().text = "Upload failed. " + pCallback.m_eResult;
            workshopui.transform.FindChild("leveluploading").gameObject.SetActive(false);
            workshopui.transform.FindChild("levelerror").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Every uploaded level gets this single tag.
    /// </summary>
    List<string> tags = new List<string>{"Level"};
}
