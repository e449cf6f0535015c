// Test helper: the level editor scene as it holds its objects ("leveleditormanager", "editorgui"
// with its dialogs, "editorcamera", the holders) and the palette's prefabs, opened from the main menu.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Editor
{
    /// <summary>
    /// Palette fills this on every build of the editor scene, keyed by piece name; Place and the
    /// tests create pieces from these entries.
    /// </summary>
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// The order matches the colour dialogs' buttons and the numbered materials in Colours, 1-Red
    /// to 10-Pink.
    /// </summary>
    public static readonly string[] colours = { "red", "magenta", "blue", "cyan", "green", "yellow", "orange", "brown", "skin", "pink" };
    /// <summary>
    /// Each holder is a root object found by name, and Last scans them in this order.
    /// </summary>
    public static readonly string[] holders = { "StaticEnvironment", "Functionals", "bFunctionals", "timers", "keytimers", "keys", "warps", "coils", "texts", "atpoints" };

    public static leveleditor Manager { get { return GameObject.Find("leveleditormanager").GetComponent<leveleditor>(); } }
    public static Transform Gui { get { return GameObject.Find("editorgui").transform; } }

    /// <summary>
    /// Leaves the mouse at the screen centre (640, 360), which the tests treat as world (0, 0) at
    /// 72 pixels a unit. It installs Build before loading the editor.
    /// </summary>
    public static void Open()
    {
        Game.Fresh();
        Program.Start();
        Host.SetMouse(new Vector3(640, 360, 0));
        Host.sceneBuilder = Build;
        Application.LoadLevel("leveleditor");
        Host.Frame();
        Host.Frame();
    }

    /// <summary>
    /// Program.Build runs for every scene; the editor's objects are added only for "leveleditor".
    /// </summary>
    public static void Build(string scene)
    {
        Program.Build(scene);
        if (scene == "leveleditor") Scene();
    }

    static GameObject Node(string name, Transform parent) { return Program.Object(name, parent); }
    static T Ui<T>(string name, Transform parent) where T : Component { return Program.Ui<T>(name, parent); }

    static void Buttons(Transform dialog, IEnumerable<string> names)
    {
        // Both colour dialogs keep their buttons in a child named "timerdialog", and
        // EditorTests.Colour finds them by that name.
        Transform buttons = Node("timerdialog", dialog).transform;
        foreach (string c in names) Ui<Button>(c, buttons);
    }

    static void Scene()
    {
        Node("EventSystem", null).AddComponent<EventSystem>();
        foreach (string h in holders) Node(h, null);
        Camera camera = Node("editorcamera", null).AddComponent<Camera>();
        camera.orthographic = true;
        GameObject grid = Node("grid", Node("GameObject", null).transform);

        // editorgui's children in the order that draganddrop and leobjectcolordialog count them.
        Transform gui = Node("editorgui", null).transform;
        GameObject editor = Node("editor", gui);
        // The static tab starts shown and the functional tab hidden.
        Node("stab", editor.transform); Node("ftab", editor.transform).SetActive(false);
        GameObject saveui = Node("saveui", gui);
        leveleditorsaveui save = saveui.AddComponent<leveleditorsaveui>();
        save.sendworkshop = Ui<Toggle>("sendtoworkshop", saveui.transform);
        save.title = Ui<InputField>("wotitle", saveui.transform);
        save.des = Ui<InputField>("wodesc", saveui.transform);
        GameObject timerdialog = Node("selecttimercolordialog", gui);
        Buttons(timerdialog.transform, colours);
        timerdialog.AddComponent<lecolordialog>();
        GameObject objectdialog = Node("selectobjectcolordialog", gui);
        Buttons(objectdialog.transform, new List<string>(colours) { "keyred", "keygreen", "keyblue" });
        objectdialog.AddComponent<leobjectcolordialog>();
        Node("textinput", gui);
        foreach (string lines in new[] { "warplines", "coillines" })
        {
            GameObject d = Node(lines, gui);
            Ui<Dropdown>("d_connectto", d.transform);
            Ui<Text>("t_id", d.transform);
            if (lines == "warplines") d.AddComponent<warplinesmanager>(); else d.AddComponent<coillinesmanager>();
        }
        GameObject textdialog = Node("textdialog", gui);
        Ui<InputField>("text", textdialog.transform);
        textdialog.AddComponent<letextprefabmanager>();
        Node("levelsaved", gui);
        Node("preparingcontent", gui);
        GameObject secandtime = Node("setsecandtime", gui);
        foreach (string f in new[] { "time", "seconds", "dueseconds" }) Ui<InputField>(f, secandtime.transform);
        GameObject workshopui = Node("workshopui", gui);
        foreach (string w in new[] { "leveluploading", "leveluploaded", "levelerror", "sscam" }) Node(w, workshopui.transform);
        Ui<Text>("Text", workshopui.transform.Find("levelerror"));
        // Every editorgui child except index 0, "editor", starts hidden, so only the editor panel
        // shows.
        for (int i = 1; i < gui.childCount; i++) gui.GetChild(i).gameObject.SetActive(false);
        // After this workshopui itself is switched back on, while its four children stay hidden.
        foreach (Transform w in new[] { workshopui.transform }) foreach (string n in new[] { "leveluploading", "leveluploaded", "levelerror", "sscam" }) w.Find(n).gameObject.SetActive(false);
        workshopui.SetActive(true);

        // The screenshot camera is a root object and stays off until an upload turns it on, as
        // EditorTests checks.
        GameObject sscam = Node("sscam", null);
        sscam.AddComponent<Camera>().orthographic = true;
        sscam.AddComponent<lesscam>().workshopui = workshopui;
        sscam.SetActive(false);

        // One root object carries createobject, the tab controller and leveleditor; Editor.Manager
        // and Place find it by this name.
        GameObject manager = Node("leveleditormanager", null);
        manager.AddComponent<createobject>();
        letabcontroller tabs = manager.AddComponent<letabcontroller>();
        tabs.stab = editor.transform.Find("stab").gameObject; tabs.ftab = editor.transform.Find("ftab").gameObject;
        tabs.setsecandtime = secandtime; tabs.workshopui = workshopui;
        leveleditor le = manager.AddComponent<leveleditor>();
        le.leveltitle = Ui<InputField>("leveltitle", saveui.transform);
        le.levelseconds = Ui<InputField>("levelseconds", saveui.transform);
        le.leveldueseconds = Ui<InputField>("leveldueseconds", saveui.transform);
        le.leveltime = Ui<InputField>("leveltime", saveui.transform);
        // leveleditor gets the save UI's own workshop title and description fields, not copies, so
        // text typed into one is seen by both.
        le.wotitle = save.title; le.wodesc = save.des;
        le.grid = grid; le.sscam = sscam; le.workshopui = workshopui; le.editorcamera = camera;
        le.editorui = editor; le.saveui = saveui; le.setsecandtimeui = secandtime;

        Palette();
    }

    /// <summary>A palette piece: its parts, a handle child with draganddrop, and the colour materials.</summary>
    static GameObject Piece(string name, params string[] parts)
    {
        // Parts come first and the handle last, so the indices the tests use hold, such as
        // "markers" at child 1 of mp_30 and ms_30.
        GameObject piece = Node(name, null);
        foreach (string p in parts) Node(p, piece.transform);
        Node("handle", piece.transform).AddComponent<draganddrop>();
        return piece;
    }

    static lecolormanager Colours(GameObject piece)
    {
        // Each colour gets its own material, named so that a renderer copy shows up as, for
        // example, "1-Red (Instance)".
        lecolormanager c = piece.AddComponent<lecolormanager>();
        c.red = Mat("1-Red"); c.magenta = Mat("2-Magenta"); c.blue = Mat("3-Blue"); c.cyan = Mat("4-Cyan"); c.green = Mat("5-Green");
        c.yellow = Mat("6-Yellow"); c.orange = Mat("7-Orange"); c.brown = Mat("8-Brown"); c.skin = Mat("9-Skin"); c.pink = Mat("10-Pink");
        c.black = Mat("Black"); c.keyred = Mat("Key1"); c.keygreen = Mat("Key2"); c.keyblue = Mat("Key3");
        return c;
    }

    static readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
    public static Material Mat(string name)
    {
        Material m;
        // Materials are cached by name, so each name always returns the same Material and repeated
        // calls share it.
        if (!materials.TryGetValue(name, out m)) materials[name] = m = new Material { name = name };
        return m;
    }

    static void Renderer(Transform t, int slots)
    {
        // slots sets the length of the renderer's materials array, with "plain" as the shared
        // material. The warp's mesh gets two slots, and its colour is checked in slot 1.
        t.gameObject.AddComponent<MeshRenderer>().materials = new Material[slots];
        t.GetComponent<MeshRenderer>().sharedMaterial = Mat("plain");
    }

    static void Palette()
    {
        // Cleared because Scene runs again on every load of the editor; each entry is then
        // replaced by Host.Prefab's result for the new piece.
        prefabs.Clear();
        GameObject timer = Piece("timer", "timer_case");
        Renderer(timer.transform.Find("timer_case"), 1);
        Colours(timer);
        GameObject platform = Piece("mp_30", "body", "markers");
        // mp_30 has a two-slot mesh under "body" and three one-slot markers; ms_30 below has the
        // markers but no mesh.
        Renderer(Node("mesh", platform.transform.Find("body")).transform, 2);
        for (int i = 0; i < 3; i++) Renderer(Node("marker" + i, platform.transform.Find("markers")).transform, 1);
        Colours(platform);
        GameObject warp = Piece("warp", "mesh");
        Renderer(warp.transform.Find("mesh"), 2);
        Colours(warp); warp.AddComponent<warpline>();
        GameObject ss = Piece("ss");
        ss.AddComponent<coilline>();
        GameObject text = Piece("text", "canvas");
        Ui<Text>("label", text.transform.Find("canvas"));
        text.AddComponent<letextprefab>();
        GameObject block = Piece("static_platform_5x1");
        GameObject key = Piece("keyred");
        GameObject coil = Piece("ms_30", "mover", "markers");
        for (int i = 0; i < 3; i++) Renderer(Node("marker" + i, coil.transform.Find("markers")).transform, 1);
        Colours(coil); coil.AddComponent<coilline>();
        GameObject point = Piece("atpoint");
        GameObject keytimer = Piece("keytimer");
        // The pieces are registered through Host.Prefab under their own names, which are the keys
        // Place uses.
        foreach (GameObject p in new[] { timer, platform, warp, ss, text, block, key, coil, point, keytimer }) prefabs[p.name] = Host.Prefab(p);
    }

    /// <summary>Clicks a palette button: the piece follows the mouse until the button is released.</summary>
    public static GameObject Place(string prefab, float x, float y)
    {
        // One frame with the button held lets the new piece follow the mouse to (x, y). Release
        // and a second frame drop it, after which the tests expect its dialog to be open.
        Host.SetMouse(new Vector3(x, y, 0));
        GameObject.Find("leveleditormanager").GetComponent<createobject>().create(prefabs[prefab]);
        Host.Frame();
        Host.ReleaseMouse(0);
        Host.Frame();
        return Last(prefab);
    }

    public static GameObject Last(string prefab)
    {
        // Keeps the last match, scanning the holders in order and their children by index; if
        // nothing matches the result is null.
        GameObject found = null;
        foreach (string h in holders)
        {
            Transform holder = GameObject.Find(h).transform;
            for (int i = 0; i < holder.childCount; i++) if (holder.GetChild(i).name == prefab + "(Clone)") found = holder.GetChild(i).gameObject;
        }
        return found;
    }
}
