// Test helper: the "customlevel" scene as it holds its objects: a level scene with the holders and
// "loadlevel", which carries leveleditor as the loader and clloader with the pieces' prefabs.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the test versions of the customlevel and leveleditor scenes from plain objects, so that
/// scene scripts can find their children by index and by name.
/// </summary>
static class Custom
{
    /// <summary>
    /// The object is looked up by name on every access, so this works only after
    /// Build("customlevel") has created "loadlevel".
    /// </summary>
    public static clloader Loader { get { return GameObject.Find("loadlevel").GetComponent<clloader>(); } }

    /// <summary>
    /// "leveleditor" goes wholly to Editor.Build, and "customlevel" gets the holders, then
    /// Level.Build, then Scene. Any other name gets only Level.Build.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "leveleditor") { Editor.Build(scene); return; }
        // The holders come first: the HUD's key icons also stand under a "keys".
        if (scene == "customlevel") foreach (string h in Editor.holders) Node(h, null);
        Level.Build(scene);
        if (scene == "customlevel") Scene();
    }

    static GameObject Node(string name, Transform parent) { return Program.Object(name, parent); }

    /// <summary>
    /// The parts become children in the order given, so part i is child i. For example,
    /// Prefab("timer", "timer_case") puts timer_case at child 0.
    /// </summary>
    static GameObject Prefab(string name, params string[] parts)
    {
        GameObject g = Node(name, null);
        foreach (string p in parts) Node(p, g.transform);
        return g;
    }

    /// <summary>
    /// slots sets the length of the materials array, and every slot is left empty while the shared
    /// material is "plain".
    /// </summary>
    static void Renderers(Transform t, int slots)
    {
        MeshRenderer r = t.gameObject.AddComponent<MeshRenderer>();
        r.materials = new Material[slots];
        r.sharedMaterial = Editor.Mat("plain");
    }

    // A moving body at child 0 (platform with its status, and for coils the spine at its child 1)
    // and three markers under child 1.
    static GameObject Mover(string name, bool coil)
    {
        GameObject g = Prefab(name, "mover", "markers");
        Transform mover = g.transform.GetChild(0);
        // The platform gets two steps, (0, 0) and (0, 3).
        mover.gameObject.AddComponent<movingplatform>().step = new[] { Vector2.zero, new Vector2(0, 3) };
        mover.gameObject.AddComponent<_objectstatus>().Type = _objectstatus.type.movingplatform;
        Node("track", mover);
        // "track" is added first, so the coil's spine lands at child 1 of the mover.
        if (coil) Spine(Node("spine", mover).transform);
        // Three renderers, marker0 to marker2, each with one slot, go under "markers", which is
        // child 1 of the root.
        for (int i = 0; i < 3; i++) Renderers(Node("marker" + i, g.transform.GetChild(1)).transform, 1);
        if (coil) g.AddComponent<coilline>();
        return g;
    }

    static void Spine(Transform t)
    {
        t.gameObject.AddComponent<EllipsoidParticleEmitter>();
        t.gameObject.AddComponent<movingspine>();
    }

    static void Scene()
    {
        GameObject loadlevel = Node("loadlevel", null);
        clloader c = loadlevel.AddComponent<clloader>();
        c.m_red = Editor.Mat("1-Red"); c.m_magenta = Editor.Mat("2-Magenta"); c.m_blue = Editor.Mat("3-Blue"); c.m_cyan = Editor.Mat("4-Cyan");
        c.m_green = Editor.Mat("5-Green"); c.m_yellow = Editor.Mat("6-Yellow"); c.m_orange = Editor.Mat("7-Orange"); c.m_brown = Editor.Mat("8-Brown");
        c.m_skin = Editor.Mat("9-Skin"); c.m_pink = Editor.Mat("10-Pink"); c.m_black = Editor.Mat("Black");
        c.m_keyred = Editor.Mat("Key1"); c.m_keygreen = Editor.Mat("Key2"); c.m_keyblue = Editor.Mat("Key3");

        c.sp_5x1 = Prefab("static_platform_5x1");
        GameObject text = Prefab("text", "canvas");
        Program.Ui<Text>("label", text.transform.GetChild(0));
        c.text = text;
        GameObject timer = Prefab("timer", "timer_case");
        Renderers(timer.transform.GetChild(0), 1);
        timer.AddComponent<AudioSource>();
        timer t = timer.AddComponent<timer>();
        t.counttext = Program.Ui<Text>("count", timer.transform);
        c.timer = timer;
        GameObject keytimer = Prefab("keytimer", "display", "case");
        Renderers(keytimer.transform.GetChild(0), 1);
        // "slot" hangs under "display" (child 0), so the case cannot be reached by index 1 of
        // display; it is found by name on the root instead.
        Renderers(Node("slot", keytimer.transform.GetChild(0)).transform, 1);
        Renderers(keytimer.transform.Find("case"), 1);
        keytimer.AddComponent<AudioSource>();
        keytimer k = keytimer.AddComponent<keytimer>();
        k.counttext = Program.Ui<Text>("count", keytimer.transform);
        c.keytimer = keytimer;
        // The checkpoint from Level.Checkpoint is taken as the prefab and renamed "atpoint".
        c.atp = Level.Checkpoint(0, Vector3.zero).gameObject;
        c.atp.name = "atpoint";
        c.keyred = Prefab("keyred");
        c.mp30 = Mover("mp_30", false);
        c.ms30 = Mover("ms_30", true);
        GameObject ss = Prefab("ss", "base", "spine");
        // "base" is child 0 and "spine" is child 1, the child that gets the emitter and
        // movingspine.
        Spine(ss.transform.GetChild(1));
        ss.AddComponent<coilline>();
        c.ss = ss;
        GameObject warp = Prefab("warp", "mesh", "particle", "Spotlight", "warpposition");
        // The warp's mesh gets two material slots, where every other renderer here gets one.
        Renderers(warp.transform.GetChild(0), 2);
        warp.transform.Find("particle").gameObject.AddComponent<EllipsoidParticleEmitter>();
        warp.AddComponent<warp>().isloop = true;
        warp.AddComponent<warpline>();
        warp.AddComponent<_objectstatus>().Type = _objectstatus.type.warp;
        c.warp = warp;
        // All ten objects that clloader holds are passed to Host.Prefab once each, in this order.
        foreach (GameObject p in new[] { c.sp_5x1, c.text, c.timer, c.keytimer, c.atp, c.keyred, c.mp30, c.ms30, c.ss, c.warp }) Host.Prefab(p);

        // leveleditor is attached last, so the clloader fields are all set and the prefabs
        // registered before it is added.
        leveleditor loader = loadlevel.AddComponent<leveleditor>();
        loader.isloader = true;
    }
}
