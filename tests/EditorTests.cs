/*
 * Tests the level editor in the scene Editor builds. Each test opens it fresh, feeds mouse
 * buttons, axes and keys through Host, advances frames and calls the editor components' button
 * handlers directly. They check where a placed piece snaps and which holder takes it, how the
 * colour dialogs grey out used colours, and how warps, coils and texts get ids, links and labels.
 * They also check what the saved level file holds, read back with BinaryFormatter and reflection,
 * and follow an upload from the screenshot camera to the workshop folder, including the error
 * shown when it fails.
 */
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    // The event system's part: a pointer down on the piece's handle calls its MouseDown.
    class PointerDown : MonoBehaviour
    {
        /// <summary>
        /// Each test sets this to the handle of the piece it presses.
        /// </summary>
        public draganddrop target;
        /// <summary>
        /// Either mouse button going down is forwarded, so a test picks left or right with
        /// Host.PressMouse.
        /// </summary>
        void Update() { if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) target.MouseDown(); }
    }

    [Fact]
    public void A_placed_piece_snaps_to_the_grid_follows_the_mouse_opens_its_dialog_and_right_click_deletes_it()
    {
        Editor.Open();
        // The editor is expected to pause time, and no music manager comes along from the menu.
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(GameObject.Find("musicmanager"));
        Host.SetMouse(new Vector3(700, 400, 0));
        // Created directly, with no frame, so its starting holder, rotation and depth can be read
        // before it moves.
        GameObject.Find("leveleditormanager").GetComponent<createobject>().create(Editor.prefabs["timer"]);
        GameObject timer = Editor.Last("timer");
        Assert.Same(GameObject.Find("timers").transform, timer.transform.parent);
        Assert.Equal(new Vector3(-90, 0, -90), timer.transform.eulerAngles);
        // Timers sit at depth 0.5; texts use 0.6 and static platforms 0.
        Assert.Equal(0.5f, timer.transform.position.z);

        Host.SetMouse(new Vector3(640 + 1.04f * 72, 360 + 0.52f * 72, 0));   // world (1.04, 0.52)
        Host.Frame();
        // The world point (1.04, 0.52) is expected at (1, 0.5), each coordinate rounded to the
        // nearest 0.5, with the depth kept.
        Assert.Equal(new Vector3(1f, 0.5f, 0.5f), timer.transform.position);
        Host.ReleaseMouse(0);
        Host.Frame();
        // Releasing drops the timer and opens the timer colour dialog aimed at it.
        Assert.True(Editor.Gui.Find("selecttimercolordialog").gameObject.active);
        Assert.Same(timer, Editor.Gui.Find("selecttimercolordialog").GetComponent<lecolordialog>().target);
        Editor.Gui.Find("selecttimercolordialog").gameObject.SetActive(false);
        Host.SetMouse(new Vector3(900, 400, 0));
        Host.Frame();
        // If it still followed the mouse, x would be (900 − 640) / 72 ≈ 3.61.
        Assert.Equal(1f, timer.transform.position.x);              // released: no longer follows

        GameObject block = Editor.Place("static_platform_5x1", 640, 360);
        Assert.Same(GameObject.Find("StaticEnvironment").transform, block.transform.parent);
        Assert.Equal(0f, block.transform.position.z);
        // The press is reported as over UI and reaches the block's handle through PointerDown.
        EventSystem.current.pointerOverUI = true;
        EventSystem.current.gameObject.AddComponent<PointerDown>().target = block.transform.Find("handle").GetComponent<draganddrop>();
        // A right press on a placed piece deletes it; a destroyed Unity object compares as false.
        Host.PressMouse(1);
        Host.Frame();
        Assert.False(block);
    }

    [Fact]
    public void The_editor_camera_pans_at_the_screen_edge_and_the_tabs_switch()
    {
        Editor.Open();
        Camera camera = GameObject.Find("editorcamera").GetComponent<Camera>();
        // The mouse is at the top-right corner pixel. The camera moves 0.2 a frame on each axis: 5
        // × 0.2 = 1 here, then 10 frames at the left edge give 1 − 10 × 0.2 = −1.
        Host.SetMouse(new Vector3(1279, 719, 0));
        Host.Frames(5);
        Assert.Equal(1f, camera.transform.position.x, 3);
        Assert.Equal(1f, camera.transform.position.y, 3);
        Host.SetMouse(new Vector3(0, 360, 0));
        Host.Frames(10);
        Assert.Equal(-1f, camera.transform.position.x, 3);

        letabcontroller tabs = Editor.Manager.GetComponent<letabcontroller>();
        // Each tab button shows its own tab and hides the other.
        tabs.buttonfunctional();
        Assert.True(tabs.ftab.active);
        Assert.False(tabs.stab.active);
        tabs.buttonstatic();
        Assert.True(tabs.stab.active);
        // Going back to the main menu must set time back to normal before loading it.
        tabs.buttonmainmenu();
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("mainmenu", Application.loadedLevelName);
    }

    /// <summary>
    /// Fetches one colour button of a dialog so the tests can check whether it is interactable.
    /// </summary>
    static Button Colour(string dialog, string colour) { return Editor.Gui.Find(dialog).Find("timerdialog").Find(colour).GetComponent<Button>(); }

    [Fact]
    public void Colours_in_use_are_greyed_out_and_a_coloured_piece_moves_to_its_holder()
    {
        Editor.Open();
        GameObject red = Editor.Place("timer", 640, 360);
        Editor.Gui.Find("selecttimercolordialog").GetComponent<lecolordialog>().red();
        // Picking a colour paints the case and closes the dialog.
        Assert.Equal("1-Red (Instance)", red.transform.Find("timer_case").GetComponent<MeshRenderer>().material.name);
        Assert.False(Editor.Gui.Find("selecttimercolordialog").gameObject.active);

        Editor.Place("timer", 700, 360);
        // The first timer has taken red, so red is greyed out for the second; blue is still free.
        Assert.False(Colour("selecttimercolordialog", "red").interactable);
        Assert.True(Colour("selecttimercolordialog", "blue").interactable);
        Editor.Gui.Find("selecttimercolordialog").GetComponent<lecolordialog>().blue();

        GameObject platform = Editor.Place("mp_30", 640, 200);
        Assert.True(Editor.Gui.Find("selectobjectcolordialog").gameObject.active);
        // The object dialog follows its own rules: red and blue stay available for a platform even
        // though timers use them, while green and keyred are unavailable here.
        Assert.True(Colour("selectobjectcolordialog", "red").interactable);
        Assert.True(Colour("selectobjectcolordialog", "blue").interactable);
        Assert.False(Colour("selectobjectcolordialog", "green").interactable);
        Assert.False(Colour("selectobjectcolordialog", "keyred").interactable);
        Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>().red();
        // A coloured platform moves to "Functionals", and all three markers under child 1 take the
        // colour.
        Assert.Same(GameObject.Find("Functionals").transform, platform.transform.parent);
        for (int i = 0; i < 3; i++)
            Assert.Equal("1-Red (Instance)", platform.transform.GetChild(1).GetChild(i).GetComponent<MeshRenderer>().material.name);

        GameObject other = Editor.Place("mp_30", 700, 200);
        // Once a platform is red, red is unavailable for the next one; choosing black sends that
        // one to "bFunctionals".
        Assert.False(Colour("selectobjectcolordialog", "red").interactable);
        Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>().black();
        Assert.Same(GameObject.Find("bFunctionals").transform, other.transform.parent);
    }

    [Fact]
    public void Closing_a_colour_dialog_removes_a_new_uncoloured_piece_and_keeps_a_coloured_one()
    {
        Editor.Open();
        GameObject timer = Editor.Place("timer", 640, 360);
        // cancel removes a new uncoloured piece. The check waits a frame because Unity destroys
        // objects at the end of the frame.
        Editor.Gui.Find("selecttimercolordialog").GetComponent<lecolordialog>().cancel();
        GameObject unpainted = Editor.Place("mp_30", 700, 360);
        leobjectcolordialog dialog = Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>();
        dialog.cancel();
        Host.Frame();
        Assert.False(timer);
        Assert.False(unpainted);

        GameObject platform = Editor.Place("mp_30", 640, 200);
        dialog.red();
        EventSystem.current.pointerOverUI = true;                 // the player drags it again
        EventSystem.current.gameObject.AddComponent<PointerDown>().target = platform.transform.Find("handle").GetComponent<draganddrop>();
        // Pressing and releasing the coloured platform's handle reopens the object dialog for it.
        Host.PressMouse(0);
        Host.Frame();
        Host.ReleaseMouse(0);
        Host.Frame();
        Assert.True(dialog.gameObject.active);
        Assert.Same(platform, dialog.target);
        // This time cancelling keeps the platform and its colour, since it was already coloured.
        dialog.cancel();
        Host.Frame();
        Assert.True(platform);
        Assert.Equal("red", platform.GetComponent<lecolormanager>().color);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Warps_and_coils_get_ids_and_targets_and_texts_get_their_label()
    {
        Editor.Open();
        // The first black warp gets id 1, shown as "id:1". The second is offered 1 in the
        // connect-to list and, after setline, links to it with id 2.
        GameObject first = Editor.Place("warp", 600, 360);
        Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>().black();
        warplinesmanager lines = Editor.Gui.Find("warplines").GetComponent<warplinesmanager>();
        Assert.True(lines.gameObject.active);
        Assert.Equal("id:1", lines.transform.Find("t_id").GetComponent<Text>().text);
        lines.setline();
        GameObject second = Editor.Place("warp", 700, 360);
        Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>().black();
        Assert.Equal("1", lines.transform.Find("d_connectto").GetComponent<Dropdown>().options[0].text);
        lines.setline();
        Assert.Equal(1, first.GetComponent<warpline>().id);
        Assert.Equal(2, second.GetComponent<warpline>().id);
        Assert.Equal(1, second.GetComponent<warpline>().to);
        Assert.Same(GameObject.Find("warps").transform, second.transform.parent);

        GameObject coil = Editor.Place("ss", 640, 100);
        // Child 6 of editorgui is "coillines" in Scene's order.
        coillinesmanager coils = Editor.Gui.GetChild(6).GetComponent<coillinesmanager>();
        Assert.True(coils.gameObject.active);
        Assert.Same(coil, coils.target);
        // bcancel leaves the first start unlinked but keeps it; it still gets id 1 below.
        coils.bcancel();
        GameObject coil2 = Editor.Place("ss", 700, 100);
        coils.bok();
        Assert.Equal(1, coil.GetComponent<coilline>().id);
        Assert.Equal(2, coil2.GetComponent<coilline>().id);
        Assert.Equal(1, coil2.GetComponent<coilline>().to);

        GameObject text = Editor.Place("text", 640, 500);
        Assert.Equal(0.6f, text.transform.position.z);
        // Child 7 is "textdialog". bok copies the input field's text into the piece and into its
        // canvas label.
        letextprefabmanager dialog = Editor.Gui.GetChild(7).GetComponent<letextprefabmanager>();
        dialog.transform.Find("text").GetComponent<InputField>().text = "jump!";
        dialog.bok();
        Assert.Equal("jump!", text.GetComponent<letextprefab>().text);
        Assert.Equal("jump!", text.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        GameObject empty = Editor.Place("text", 600, 500);
        // Cancelling a text that was never given any removes it after a frame.
        dialog.bcancel();
        Host.Frame();
        Assert.False(empty);
    }

    // The level file, read back as the editor wrote it.
    static object Saved(string title)
    {
        // Levels are saved as customlevels/<title>/<title>.at.
        using (var file = File.OpenRead(Game.folder + "/customlevels/" + title + "/" + title + ".at"))
            return new BinaryFormatter().Deserialize(file);
    }

    /// <summary>
    /// Reads a field of the deserialized level by name through reflection.
    /// </summary>
    static T Field<T>(object level, string name) { return (T)level.GetType().GetField(name).GetValue(level); }

    [Fact]
    public void Saving_writes_the_level_file_with_every_holder_and_the_seconds_and_time()
    {
        Editor.Open();
        // 640 + 1.25 × 72 gives world x 1.25, and the timer at 360 + 72 lands at world y 1.
        Editor.Place("static_platform_5x1", 640 + 1.25f * 72, 360);
        Editor.Place("timer", 640, 360 + 72);
        Editor.Gui.Find("selecttimercolordialog").GetComponent<lecolordialog>().blue();
        Editor.Place("mp_30", 640, 200);
        Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>().blue();
        Editor.Place("warp", 600, 360);
        Editor.Gui.Find("selectobjectcolordialog").GetComponent<leobjectcolordialog>().black();
        Editor.Gui.Find("warplines").GetComponent<warplinesmanager>().setline();
        Editor.Place("text", 640, 500);
        Editor.Gui.GetChild(7).Find("text").GetComponent<InputField>().text = "hi";
        Editor.Gui.GetChild(7).GetComponent<letextprefabmanager>().bok();

        leveleditor le = Editor.Manager;
        le.savelevelui();
        // The save UI takes over from the editor until savelevel finishes.
        Assert.False(le.iseditoractive);
        Assert.True(le.saveui.active);
        le.leveltitle.text = "mine";
        le.levelseconds.text = "90";
        le.leveltime.text = "60.5";
        le.savelevel();
        Assert.True(Editor.Gui.Find("levelsaved").gameObject.active);
        Assert.True(le.iseditoractive);

        object level = Saved("mine");
        Assert.Equal("mine", Field<string>(level, "title"));
        // levelseconds comes from levelseconds and dueleveltime from leveltime; duelevelseconds is
        // 0 with leveldueseconds left empty.
        Assert.Equal(90, Field<int>(level, "levelseconds"));
        Assert.Equal(0, Field<int>(level, "duelevelseconds"));
        Assert.Equal(60.5f, Field<float>(level, "dueleveltime"));
        Assert.Equal(new[] { "static_platform_5x1(Clone)" }, Field<string[]>(level, "sen"));
        // Positions are stored as Vector3 strings in the form "(x, y, z)".
        Assert.Equal("(1.25, 0, 0)", Field<string[]>(level, "seco")[0]);
        // Timers and coloured platforms are stored by colour slot. Blue is index 2 in
        // Editor.colours, so the blue timer and platform sit at index 2, while red's slot 0 stays
        // null.
        Assert.Equal("(0, 1, 0.5)", Field<string[]>(level, "tico")[2]);
        Assert.Null(Field<string[]>(level, "tico")[0]);
        Assert.Equal("mp_30(Clone)", Field<string[]>(level, "cfun")[2]);
        Assert.Equal("black", Field<string[]>(level, "warpc")[0]);
        Assert.Equal(1, Field<int[]>(level, "bwarpid")[0]);
        Assert.Equal(new[] { "hi" }, Field<string[]>(level, "textt"));

        le.levelseconds.text = "9o";             // a typo: the save fails and the saved level stays
        Assert.Throws<System.FormatException>(() => le.savelevel());
        Assert.Equal(90, Field<int>(Saved("mine"), "levelseconds"));
        // A valid value saves over the same file.
        le.levelseconds.text = "95";
        le.savelevel();
        Assert.Equal(95, Field<int>(Saved("mine"), "levelseconds"));
    }

    [Fact]
    public void The_seconds_and_time_dialog_shows_the_values_set_before_and_the_save_ui_toggles_the_workshop_fields()
    {
        Editor.Open();
        leveleditor le = Editor.Manager;
        le.setsecandtimebutton();
        Transform dialog = le.setsecandtimeui.transform;
        Assert.True(dialog.gameObject.active);
        dialog.Find("time").GetComponent<InputField>().text = "75";
        dialog.Find("seconds").GetComponent<InputField>().text = "40";
        // setsecandtime closes the dialog and shows "preparingcontent".
        le.setsecandtime();
        Assert.False(dialog.gameObject.active);
        Assert.True(Editor.Gui.Find("preparingcontent").gameObject.active);
        // The emptied fields must be refilled with 75 and 40 when the dialog reopens, while
        // dueseconds, never set, comes back empty.
        dialog.Find("time").GetComponent<InputField>().text = "";
        dialog.Find("seconds").GetComponent<InputField>().text = "";
        le.setsecandtimebutton();
        Assert.Equal("75", dialog.Find("time").GetComponent<InputField>().text);
        Assert.Equal("40", dialog.Find("seconds").GetComponent<InputField>().text);
        Assert.Equal("", dialog.Find("dueseconds").GetComponent<InputField>().text);

        leveleditorsaveui save = le.saveui.GetComponent<leveleditorsaveui>();
        le.savelevelui();
        Host.Frame();
        // The workshop toggle decides whether the workshop title and description can be edited.
        save.sendworkshop.isOn = false;
        save.sendworkshoptoggle();
        Assert.False(save.title.interactable);
        save.sendworkshop.isOn = true;
        save.sendworkshoptoggle();
        Assert.True(save.des.interactable);
        save.buttonbacktoeditor();
        Assert.True(le.editorui.active);
        Assert.True(le.iseditoractive);
        Assert.Empty(Host.errors);
    }

    static void Upload(string title)
    {
        leveleditor le = Editor.Manager;
        le.savelevelui();
        le.leveltitle.text = title;
        le.saveui.transform.Find("sendtoworkshop").GetComponent<Toggle>().isOn = true;
        le.wotitle.text = "My " + title;
        le.wodesc.text = "a level";
        le.savelevel();
        Host.Frame();
    }

    [Fact]
    public void Uploading_hides_the_editor_for_the_screenshot_and_submits_the_level_folder_to_the_workshop()
    {
        Editor.Open();
        Editor.Place("static_platform_5x1", 640, 360);
        // Two rounds, so the uploaded items get ids 1 and 2 in turn; each id appears in the
        // overlay link and in the item's folder name.
        for (int upload = 1; upload <= 2; upload++)
        {
            Upload("up" + upload);
            GameObject sscam = Editor.Manager.sscam;
            // During the upload the screenshot camera is on while the editor panel and the grid
            // are hidden.
            Assert.True(sscam.active);
            Assert.False(Editor.Gui.Find("editor").gameObject.active);
            Assert.False(Editor.Manager.grid.active);
            float size = sscam.GetComponent<Camera>().orthographicSize;
            // One frame with Mouse X at 0.5 and Up held shrinks the orthographic size by 0.1.
            Host.SetAxis("Mouse X", 0.5f);
            Host.Press(KeyCode.UpArrow);
            Host.Frame();
            Host.Release(KeyCode.UpArrow);
            Host.SetAxis("Mouse X", 0);
            Assert.Equal(size - 0.1f, sscam.GetComponent<Camera>().orthographicSize, 3);
            // Releasing the left button takes the shot. After three frames the camera is off and
            // the editor is back, and the captured log is kept for the overlay check.
            string log = Game.Log(() => { Host.ReleaseMouse(0); Host.Frames(3); });
            Assert.False(sscam.active);
            Assert.True(Editor.Gui.Find("editor").gameObject.active);
            byte[] jpeg = File.ReadAllBytes(Path.GetTempPath() + "le.jpeg");
            // FF D8 is the start-of-image marker that every JPEG file begins with.
            Assert.Equal(0xFF, jpeg[0]);
            Assert.Equal(0xD8, jpeg[1]);
            Assert.True(Editor.Manager.workshopui.transform.Find("leveluploaded").gameObject.active);
            Assert.Contains("Steam overlay: http://steamcommunity.com/sharedfiles/filedetails/?id=" + upload + "&searchtext=", log);
            // The item folder holds the level file. <id>.txt beside it records the workshop title
            // and the Level tag, and <id>.preview.jpeg holds a preview image.
            string item = Steamworks.SteamClient.folder + "/workshop/" + upload;
            Assert.True(File.Exists(item + "/up" + upload + ".at"));
            Assert.Contains("title=My up" + upload, File.ReadAllText(item + ".txt"));
            Assert.Contains("tags=Level", File.ReadAllText(item + ".txt"));
            Assert.True(File.Exists(item + ".preview.jpeg"));
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void A_failed_upload_shows_the_error_with_the_result()
    {
        Editor.Open();
        Host.Frame();
        Editor.Manager.wotitle.text = "gone";
        // Uploading a folder that does not exist must fail.
        Editor.Manager.sendtoworkshop(Game.folder + "/customlevels/missing", Path.GetTempPath() + "le.jpeg");
        Host.Frames(2);
        Transform error = Editor.Manager.workshopui.transform.Find("levelerror");
        Assert.True(error.gameObject.active);
        // The error text ends with the result's name, and the uploading notice is hidden again.
        Assert.Equal("Upload failed. k_EResultFileNotFound", error.Find("Text").GetComponent<Text>().text);
        Assert.False(Editor.Manager.workshopui.transform.Find("leveluploading").gameObject.active);
    }
}
