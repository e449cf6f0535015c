/*
 * Saves levels through the editor scene that Editor builds, then checks the main menu's workshop
 * list, the rebuilt "customlevel" scene and the copy from subscribed workshop folders. After
 * Editor.Open each test sets Host.sceneBuilder to Custom.Build, so scenes loaded later use that
 * builder instead of the editor's. The "customlevelname" player preference chooses which level
 * loads. The saved file is also opened directly with BinaryFormatter, to corrupt it or to replace
 * its root object.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CustomLevelTests
{
    /// <summary>
    /// The text in leveltime ends up in the file's dueleveltime field, as EditorTests checks. So
    /// Save("built", "120", "90.5") later loads as 120 seconds left and a due time of 90.5.
    /// </summary>
    static void Save(string title, string seconds = "90", string time = "60")
    {
        leveleditor le = Editor.Manager;
        le.savelevelui();
        le.leveltitle.text = title;
        le.levelseconds.text = seconds;
        le.leveltime.text = time;
        le.savelevel();
    }

    /// <summary>
    /// Both dialogs are looked up by name on every use, so they always come from the editor scene
    /// that is loaded now.
    /// </summary>
    static leobjectcolordialog ObjectColours { get { return Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>(); } }
    static lecolordialog TimerColours { get { return Editor.Gui.Find("selecttimercolordialog").GetComponent<lecolordialog>(); } }

    // The workshop panel's list: a template button with its label, and the content it fills.
    static getcustomlevels List()
    {
        getcustomlevels list = null;
        Host.Build(() =>
        {
            GameObject panel = Program.Object("workshoplevels");
            Button template = Program.Ui<Button>("levelbutton", panel.transform);
            Program.Ui<Text>("label", template.transform);
            // The template carries customlevelbutton so each clone can load its level; the first
            // test calls loadlevel on one.
            template.gameObject.AddComponent<customlevelbutton>();
            list = panel.AddComponent<getcustomlevels>();
            list.buttonprefab = template;
            list.content = Program.Object("content", panel.transform);
            // The content gets a RectTransform because the test reads its sizeDelta to check the
            // list's height.
            list.content.AddComponent<RectTransform>();
        });
        return list;
    }

    [Fact]
    public void The_list_has_a_button_per_saved_level_and_a_button_opens_its_level()
    {
        Editor.Open();
        Host.sceneBuilder = Custom.Build;
        // Screen x 640 + 1.25 × 72 is world x 1.25, since the screen centre (640, 360) is the
        // origin at 72 pixels a unit. The rebuilt platform is expected at (1.25, 0, 0).
        Editor.Place("static_platform_5x1", 640 + 1.25f * 72, 360);
        Save("alpha");
        Save("beta");
        Application.LoadLevel("mainmenu");
        Host.Frame();
        getcustomlevels list = List();
        Transform content = list.content.transform;
        Assert.Equal(2, content.childCount);
        // Two levels give a height of 60 = 2 × 30, and the buttons are expected at y −(15 + 30 ×
        // index), which is −15 and −45.
        Assert.Equal(60f, content.GetComponent<RectTransform>().sizeDelta.y);
        string first = content.GetChild(0).GetChild(0).GetComponent<Text>().text, second = content.GetChild(1).GetChild(0).GetComponent<Text>().text;
        // The names are sorted before comparing, so the test does not depend on the order of the
        // saved folders.
        Assert.Equal(new[] { "alpha", "beta" }, new[] { first, second }.OrderBy(n => n));
        Assert.Equal(-15f, content.GetChild(0).localPosition.y);
        Assert.Equal(-45f, content.GetChild(1).localPosition.y);
        Assert.False(list.buttonprefab.gameObject.active);

        // Takes whichever child got the "beta" label, since either order may come out.
        Transform beta = content.GetChild(first == "beta" ? 0 : 1);
        beta.GetComponent<customlevelbutton>().loadlevel();
        Host.Frames(2);
        Assert.Equal("beta", PlayerPrefs.GetString("customlevelname"));
        Assert.Equal("customlevel", Application.loadedLevelName);
        Transform built = GameObject.Find("StaticEnvironment").transform;
        Assert.Equal("static_platform_5x1(Clone)", built.GetChild(0).name);
        Assert.Equal(new Vector3(1.25f, 0, 0), built.GetChild(0).position);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Without_saved_levels_the_list_says_no_level_found()
    {
        Game.Fresh();
        Program.Start();
        string log = Game.Log(() => List());
        Assert.Contains("no level found.", log);
    }

    [Fact]
    public void A_saved_level_is_built_with_its_pieces_colours_links_and_targets()
    {
        Editor.Open();
        Host.sceneBuilder = Custom.Build;
        Editor.Place("static_platform_5x1", 640, 300);
        Editor.Place("text", 640, 500);
        // Child 7 of editorgui is "textdialog" in the order Editor.Scene creates them: editor,
        // saveui, the timer and object colour dialogs, textinput, warplines, coillines,
        // textdialog.
        Editor.Gui.GetChild(7).Find("text").GetComponent<InputField>().text = "hi";
        Editor.Gui.GetChild(7).GetComponent<letextprefabmanager>().bok();
        Editor.Place("atpoint", 300, 300);
        Editor.Place("atpoint", 400, 300);
        Editor.Place("keyred", 500, 300);
        foreach (string colour in new[] { "red", "blue", "magenta" })
        {
            Editor.Place("timer", 200, 100);
            // Reflection works here because lecolordialog's methods are named exactly like the
            // colour strings.
            typeof(lecolordialog).GetMethod(colour).Invoke(TimerColours, null);
        }
        // Platforms in black, magenta and keyred: the black one is expected under "bFunctionals",
        // the other two under "Functionals", which the asserts below read.
        Editor.Place("mp_30", 640, 200);
        ObjectColours.black();
        Editor.Place("mp_30", 700, 200);
        ObjectColours.magenta();
        Editor.Place("mp_30", 760, 200);
        ObjectColours.keyred();
        for (int i = 0; i < 2; i++)
        {
            Editor.Place("warp", 100 + 100 * i, 600);
            ObjectColours.red();
        }
        // The first coil start is left unlinked with bcancel. The blue ms_30 placed next is linked
        // with bok, so after loading its movingspine must target the start's second child.
        Editor.Place("ss", 900, 100);
        Editor.Gui.GetChild(6).GetComponent<coillinesmanager>().bcancel();
        Editor.Place("ms_30", 1000, 100);
        ObjectColours.blue();
        Editor.Gui.GetChild(6).GetComponent<coillinesmanager>().bok();
        Editor.Place("keytimer", 1100, 100);
        Save("built", "120", "90.5");

        // The custom level scene loads the level named here, the same value a list button sets in
        // the first test.
        PlayerPrefs.SetString("customlevelname", "built");
        Application.LoadLevel("customlevel");
        Host.Frames(2);
        Assert.Empty(Host.errors);
        Assert.Equal(120, Level.Stats.secondsleft);
        Assert.Equal(90.5f, Level.Stats.duetime);
        Assert.Equal("hi", GameObject.Find("texts").transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("mp_30(Clone)", GameObject.Find("bFunctionals").transform.GetChild(0).name);
        Transform points = GameObject.Find("atpoints").transform;
        Assert.Equal(2, points.GetChild(1).GetComponent<atpoint>().pointnumber);
        Assert.Same(points.GetChild(0).gameObject, Level.Manager.GetComponent<atpointmanager>().points[0]);
        Assert.Equal("keyred(Clone)", GameObject.Find("keys").transform.GetChild(0).name);

        Transform warps = GameObject.Find("warps").transform;
        Assert.Equal("red", warps.GetChild(0).name);
        // Links are compared by identity, so each rebuilt warp must point at the other new
        // instance.
        Assert.Same(warps.GetChild(1).gameObject, warps.GetChild(0).GetComponent<warp>().warptarget);
        Assert.Same(warps.GetChild(0).gameObject, warps.GetChild(1).GetComponent<warp>().warptarget);
        Assert.False(warps.GetChild(0).GetComponent<warp>().isloop);
        // The warp mesh has two material slots and the colour is in slot 1. Unity adds
        // "(Instance)" when a renderer's materials are copied for that object.
        Assert.Equal("1-Red (Instance)", warps.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().materials[1].name);

        Transform coils = GameObject.Find("coils").transform;
        Transform ss = coils.GetChild(0), coil = coils.GetChild(1);
        Assert.Equal("ss(Clone)", ss.name);
        Assert.False(ss.GetChild(1).gameObject.active);
        Assert.Same(ss.GetChild(1), coil.GetChild(0).GetChild(1).GetComponent<movingspine>().target);
        Assert.True(coil.GetChild(0).GetChild(1).gameObject.active);
        // Child 1 of the coil is "markers" and its child 2 is "marker2", so the blue paint reached
        // the third marker.
        Assert.Equal("3-Blue (Instance)", coil.GetChild(1).GetChild(2).GetComponent<MeshRenderer>().material.name);

        Transform timers = GameObject.Find("timers").transform;
        Transform functionals = GameObject.Find("Functionals").transform;
        Assert.Equal("1-Red (Instance)", timers.GetChild(0).Find("timer_case").GetComponent<MeshRenderer>().material.name);
        // Timer targets are compared by identity. The red timer, child 0 as the material check
        // above shows, points to the second warp; the next two point to a child of the first
        // Functionals piece and of the coil.
        Assert.Same(warps.GetChild(1).gameObject, timers.GetChild(0).GetComponent<timer>()._object);
        Assert.Same(functionals.GetChild(0).GetChild(0).gameObject, timers.GetChild(1).GetComponent<timer>()._object);
        Assert.Same(coil.GetChild(0).gameObject, timers.GetChild(2).GetComponent<timer>()._object);
        Assert.Same(functionals.GetChild(1).GetChild(0).gameObject, GameObject.Find("keytimers").transform.GetChild(0).GetComponent<keytimer>()._object[0]);
    }

    /// <summary>
    /// Reads the whole file back as one object; callers reach its fields by reflection.
    /// </summary>
    static object Read(string path)
    {
        using (var file = File.OpenRead(path)) return new BinaryFormatter().Deserialize(file);
    }

    /// <summary>
    /// A serializable type that is not the level's, used to write a file whose root object has the
    /// wrong type.
    /// </summary>
    [Serializable]
    class other { public string title = "x"; }

    [Fact]
    public void An_unknown_piece_is_logged_and_a_file_of_another_type_is_refused()
    {
        Editor.Open();
        Host.sceneBuilder = Custom.Build;
        Editor.Place("static_platform_5x1", 640, 300);
        Save("odd");
        string path = Game.folder + "/customlevels/odd/odd.at";
        object level = Read(path);
        ((string[])level.GetType().GetField("sen").GetValue(level))[0] = "mystery(Clone)";
        using (var file = File.Create(path)) new BinaryFormatter().Serialize(file, level);
        PlayerPrefs.SetString("customlevelname", "odd");
        string log = Game.Log(() => { Application.LoadLevel("customlevel"); Host.Frame(); });
        Assert.Contains("cl/create failed - unknown object.", log);

        using (var file = File.Create(path)) new BinaryFormatter().Serialize(file, new other());
        Host.errors.Clear();
        Application.LoadLevel("customlevel");
        Host.Frame();
        // The wrong root type must surface as a SerializationException and leave
        // "StaticEnvironment" empty.
        Assert.Contains(Host.errors, e => e is System.Runtime.Serialization.SerializationException);
        Assert.Equal(0, GameObject.Find("StaticEnvironment").transform.childCount);
    }

    [Fact]
    public void Subscribed_workshop_items_are_copied_into_the_local_folders_without_overwriting()
    {
        Game.Fresh();
        // Items 7 and 9 hold levels (.at) and item 8 a shader (.atcs) with a textures subfolder.
        // Item 9's level has the same name as a local level folder.
        string workshop = Steamworks.SteamClient.folder + "/workshop/";
        Directory.CreateDirectory(workshop + "7");
        File.WriteAllText(workshop + "7/theirs.at", "level");
        Directory.CreateDirectory(workshop + "8/textures");
        File.WriteAllText(workshop + "8/glow.atcs", "shader");
        File.WriteAllText(workshop + "8/textures/noise.png", "png");
        Directory.CreateDirectory(workshop + "9");
        File.WriteAllText(workshop + "9/mine.at", "workshop copy");
        Directory.CreateDirectory(Game.folder + "/customlevels/mine");
        File.WriteAllText(Game.folder + "/customlevels/mine/mine.at", "local");

        Program.Start();
        Host.Build(() => Program.Object("workshop").AddComponent<getworkshopcontents>());
        Host.Frame();
        // Each file lands in a folder named after the file without its extension: theirs.at in
        // customlevels/theirs, and glow.atcs with its textures folder in customshaders/glow.
        Assert.Equal("level", File.ReadAllText(Game.folder + "/customlevels/theirs/theirs.at"));
        Assert.Equal("shader", File.ReadAllText(Game.folder + "/customshaders/glow/glow.atcs"));
        Assert.Equal("png", File.ReadAllText(Game.folder + "/customshaders/glow/textures/noise.png"));
        // The local mine.at keeps its own content, so an existing level is not overwritten by the
        // workshop copy.
        Assert.Equal("local", File.ReadAllText(Game.folder + "/customlevels/mine/mine.at"));
        Assert.Empty(Host.errors);
    }
}
