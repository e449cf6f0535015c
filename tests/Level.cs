// Test helper: a level scene as the level scenes hold it ("Manager" with its scripts and HUD,
// the robot "AT-38", "MainCamera"), opened from the main menu as the game opens it.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The static fields outlive scene loads: Open sets the limits and the build callback, and Build
/// reads them each time the host builds a scene, so a reload rebuilds the level with the same
/// values.
/// </summary>
static class Level
{
    /// <summary>
    /// Copied into the manager's levelseconds and duetime when a level scene is built; 90 and 60
    /// match the defaults of Open.
    /// </summary>
    public static int levelseconds = 90;
    public static float duetime = 60f;
    /// <summary>
    /// Called with the scene name after every scene that Build makes, not only the first, so
    /// callbacks check the name or look for their object before adding it.
    /// </summary>
    public static System.Action<string> extra;

    /// <summary>
    /// Found by name on each access, so after a reload these return the new scene's objects, or a
    /// Manager that was kept.
    /// </summary>
    public static GameObject Manager { get { return GameObject.Find("Manager"); } }
    public static GameObject Robot { get { return GameObject.Find("AT-38"); } }
    public static manager Stats { get { return Manager.GetComponent<manager>(); } }
    /// <summary>
    /// Child 0 of the Manager is the HUD, because Scene creates it before anything else under the
    /// Manager.
    /// </summary>
    public static Transform Ui { get { return Manager.transform.GetChild(0); } }

    /// <summary>Starts the game on a fresh home folder and opens the named level from the main menu.</summary>
    public static void Open(string scene, int seconds = 90, float due = 60f, System.Action<string> build = null)
    {
        // Fresh deletes the home folder, so each Open starts with no profile, settings or
        // achievements.
        Game.Fresh();
        levelseconds = seconds;
        duetime = due;
        extra = build;
        // Program.Start runs with Program.Build as the builder; Level.Build is installed only
        // after it, so only scenes loaded later get the level objects and the callback.
        Program.Start();
        Host.sceneBuilder = Build;
        Application.LoadLevel(scene);
        // Two frames pass so the requested load is carried out before the caller acts on the
        // scene.
        Host.Frame();
        Host.Frame();
    }

    public static void Build(string scene)
    {
        // The game's own objects for the scene come first; level parts are added only where
        // missing, so a kept Manager or robot is not made twice.
        Program.Build(scene);
        if (scene.StartsWith("level") || scene == "customlevel")
        {
            // With a kept Manager, only a new MainCamera is made.
            if (!GameObject.Find("Manager")) Scene(scene);
            else Program.MainCamera();
            if (!GameObject.Find("AT-38")) BuildRobot();
        }
        if (extra != null) extra(scene);
    }

    static T Make<T>(string name, Transform parent) where T : Component { return Program.Ui<T>(name, parent); }
    static GameObject Node(string name, Transform parent) { return Program.Object(name, parent); }

    static void Scene(string scene)
    {
        Node("EventSystem", null).AddComponent<EventSystem>();
        Program.MainCamera();
        GameObject manager = Node("Manager", null);
        manager m = manager.AddComponent<manager>();
        m.levelseconds = levelseconds;
        m.duetime = duetime;
        int n;
        // The number after "level" sets thislevel: "level30.2" gives "30.2", then "30", so 30;
        // "customlevel" gives "mlevel", which does not parse, so 1.
        m.thislevel = int.TryParse(scene.Substring(5).Split('.')[0], out n) ? n : 1;

        // Child 0: the HUD with the status texts, the white overlay, the fail screen, the pause
        // menu (statistics, settings, pause buttons) and the controller menus.
        Transform ui = Node("ui", manager.transform).transform;
        // The children's names are the ones that the tests look up with Find.
        Transform status = Make<Canvas>("status", ui).transform;
        foreach (string t in new[] { "warn", "seconds", "time" }) Make<Text>(t, status);
        Make<Image>("secondsleftbar", status); Make<Image>("timebar", status);
        // The white image lands at ui child 1, child 0, the path that the level 30 test reads.
        Image whiteout = Make<Image>("white", Node("overlay", ui).transform);
        Canvas fail = Make<Canvas>("fail", ui);
        restarter r = fail.gameObject.AddComponent<restarter>();
        r.headertext = Make<Text>("header", fail.transform); r.middletext = Make<Text>("middle", fail.transform); r.subtext = Make<Text>("sub", fail.transform);
        // fail, pausemenu, the key images, both radial menus and escapedui are built, then hidden,
        // so each starts inactive.
        fail.gameObject.SetActive(false);
        GameObject pausemenu = Node("pausemenu", ui);
        pausemenu.AddComponent<Animator>();
        Transform statistics = Node("statistics", pausemenu.transform).transform;
        foreach (string t in new[] { "level", "statistic1", "statistic2" }) Make<Text>(t, statistics);
        Transform settings = Node("settings", pausemenu.transform).transform;
        // Each dropdown gets a caption Text as its own child.
        foreach (string d in new[] { "d_resolution", "d_quality", "d_selectmusic", "d_selectshader" }) Make<Dropdown>(d, settings).captionText = Make<Text>("caption", settings.Find(d));
        Make<Slider>("musicvolume", settings); Make<Slider>("sfxvolume", settings);
        Make<Toggle>("enablesync", settings); Make<Toggle>("fullscreen", settings);
        Transform pause = Node("pause", pausemenu.transform).transform;
        Make<Button>("continue", pause); Make<Button>("restart", pause); Make<Button>("settings", pause);
        Make<Text>("label", Make<Button>("training", pause).transform);
        Make<Text>("traininghint", pause);
        pausemenu.SetActive(false);
        Transform keys = Node("keys", ui).transform;
        for (int k = 1; k <= 3; k++) Make<Image>("key" + k, keys).gameObject.SetActive(false);
        // The radial menus: "controllerkeyinput" for keys, "controllerinput" for seconds.
        controllerkeyinput keyradial = ui.gameObject.AddComponent<controllerkeyinput>();
        // The key radial's root and its white, red, green and blue images all live under
        // controllerkeyinput.
        keyradial.keyinput = Node("controllerkeyinput", ui);
        keyradial.white = Make<Image>("keywhite", keyradial.keyinput.transform); keyradial.red = Make<Image>("red", keyradial.keyinput.transform);
        keyradial.green = Make<Image>("green", keyradial.keyinput.transform); keyradial.blue = Make<Image>("blue", keyradial.keyinput.transform);
        keyradial.keyinput.SetActive(false);
        controllerinput radial = ui.gameObject.AddComponent<controllerinput>();
        radial.secondsinput = Node("controllerinput", ui);
        // Nine images, side1 to side9, are made in a loop and then assigned one by one to the
        // named fields.
        Image[] sides = new Image[9];
        for (int i = 0; i < 9; i++) sides[i] = Make<Image>("side" + (i + 1), radial.secondsinput.transform);
        radial.side1 = sides[0]; radial.side2 = sides[1]; radial.side3 = sides[2]; radial.side4 = sides[3]; radial.side5 = sides[4];
        radial.side6 = sides[5]; radial.side7 = sides[6]; radial.side8 = sides[7]; radial.side9 = sides[8];
        radial.secondsinput.SetActive(false);
        Transform escaped = Node("escapedui", ui).transform;
        // These Text names are what Result reads after an escape; tounlocknextlevel starts hidden
        // and is expected to show when the next level stays locked.
        foreach (string t in new[] { "escapedseconds", "escapedtime", "dueescapedseconds", "dueelapsedtime", "levelcompleted", "tounlocknextlevel" }) Make<Text>(t, escaped);
        Make<Image>("secondscompleted", escaped); Make<Image>("timecompleted", escaped);
        Make<Button>("nextlevel", escaped); Make<Button>("restartlevel", escaped);
        escaped.Find("tounlocknextlevel").gameObject.SetActive(false);
        escaped.gameObject.SetActive(false);

        // uicontroller gets the pause menu, status canvas, fail screen and the three pause menu
        // panels as references.
        uicontroller u = ui.gameObject.AddComponent<uicontroller>();
        u.pausemenu = pausemenu; u.status = status.GetComponent<Canvas>(); u.fail = fail;
        u.pause = pause.gameObject; u.statistics = statistics.gameObject; u.settings = settings.gameObject;
        escape e = manager.AddComponent<escape>();
        // check is a new Sprite, so the test can compare the completed images with it by
        // reference.
        e.escapedui = escaped.gameObject; e.whiteout = whiteout; e.check = new Sprite();
        // The rest of the game's level scripts are added to the Manager with no fields set.
        manager.AddComponent<trainingmode>();
        manager.AddComponent<profilemanager>();
        manager.AddComponent<levelcontroller>();
        manager.AddComponent<SteamStatsAndAchievements>();
        manager.AddComponent<atpointmanager>();
        manager.AddComponent<shaderlab>();
        manager.AddComponent<keymanager>();
    }

    // The robot: body parts, wheel, suspension, jets, ground check, camera pivot and the wreck
    // prefab that it leaves behind.
    static void BuildRobot()
    {
        // The robot is tagged Player; a broken robot is expected to lose this tag.
        GameObject at38 = Node("AT-38", null);
        at38.tag = "Player";
        at38.AddComponent<Rigidbody2D>();
        at38.AddComponent<AudioSource>();
        // The PolygonCollider2D is what the tests pass into trigger handlers; the BoxCollider2D is
        // added disabled.
        at38.AddComponent<PolygonCollider2D>();
        at38.AddComponent<BoxCollider2D>().enabled = false;
        at38.AddComponent<WheelJoint2D>();
        GameObject body = Node("body", at38.transform); body.AddComponent<Animator>();
        GameObject turner = Node("bodyturner", at38.transform); turner.AddComponent<Animator>();
        GameObject wheel = Node("wheel", at38.transform);
        wheel.AddComponent<CircleCollider2D>(); wheel.AddComponent<Rigidbody2D>();
        // The wheel sits 0.3 below the robot's origin and the ground check 0.6 below it.
        wheel.transform.localPosition = new Vector3(0, -0.3f, 0);
        wheel.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        GameObject susp = Node("susp", at38.transform);
        susp.AddComponent<BoxCollider2D>();
        susp.transform.localScale = new Vector3(0.5f, 0.2f, 1);
        GameObject radar = Node("radar", at38.transform); radar.AddComponent<Animator>();
        GameObject left = Node("l_afterburner", at38.transform); left.AddComponent<ParticleSystem>();
        GameObject right = Node("r_afterburner", at38.transform); right.AddComponent<ParticleSystem>();
        GameObject ground = Node("groundcheck", at38.transform);
        ground.transform.localPosition = new Vector3(0, -0.6f, 0);
        GameObject campos = Node("campos", at38.transform);
        // campivot is made at the scene root, not under the robot.
        GameObject campivot = Node("campivot", null);

        playercontroller p = at38.AddComponent<playercontroller>();
        p.groundcheck = ground; p.wheelcol = wheel; p.l_afterburner = left; p.r_afterburner = right;
        animationcontroller a = at38.AddComponent<animationcontroller>();
        a.body = body; a.bodyturner = turner; a.campos = campos; a.campivot = campivot; a.wheel = wheel; a.radar = radar;
        // The seconds pointer canvas and its text start hidden.
        a.secpointer = Make<Canvas>("secpointer", at38.transform);
        a.secpointertext = Make<Text>("text", a.secpointer.transform);
        a.secpointer.gameObject.SetActive(false);
        // noclip is present but disabled.
        at38.AddComponent<noclip>().enabled = false;
        at38.AddComponent<abpcolor>().mat = new Material { name = "AT-38 paint" };

        // dead38 is the wreck template: wheel1, susp1 and body1, each with a Rigidbody2D, a
        // collider (body1's on a child named collider) and dead38rb.
        GameObject dead38 = Node("dead38", null);
        foreach (string part in new[] { "wheel1", "susp1", "body1" })
        {
            GameObject g = Node(part, dead38.transform);
            g.AddComponent<Rigidbody2D>();
            if (part == "wheel1") g.AddComponent<CircleCollider2D>();
            else if (part == "susp1") g.AddComponent<BoxCollider2D>();
            else Node("collider", g.transform).AddComponent<BoxCollider2D>();
            g.AddComponent<dead38rb>();
        }
        // The template is passed to Host.Prefab and stored as the robot's wreck; the checkpoint
        // test finds its copy as dead38(Clone).
        a.dead38 = Host.Prefab(dead38);
    }

    /// <summary>A checkpoint as the level holds it, with its lights.</summary>
    public static atpoint Checkpoint(int number, Vector3 position)
    {
        // Each checkpoint is named atpoint plus its number and has a trigger collider, so the
        // robot collider can be sent to it.
        GameObject point = Node("atpoint" + number, null);
        point.transform.position = position;
        point.AddComponent<BoxCollider2D>().isTrigger = true;
        point.AddComponent<Animation>();
        Transform lights = Node("atpointlights", point.transform).transform;
        // Each light gets a MeshRenderer and a child named light, which the checkpoint test
        // expects to be active once the point is reached.
        foreach (string l in new[] { "redlight", "greenlight" })
        {
            GameObject light = Node(l, lights);
            light.AddComponent<MeshRenderer>();
            Node("light", light.transform);
        }
        atpoint a = point.AddComponent<atpoint>();
        a.pointnumber = number;
        // The materials are named so a test can tell which one a light uses; a renderer's copy
        // reads as "green (Instance)".
        a.redmat = new Material { name = "red" }; a.greenmat = new Material { name = "green" }; a.blackmat = new Material { name = "black" };
        return a;
    }
}
