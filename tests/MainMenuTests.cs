/*
 * Drives the main menu through its public buttons, panel transitions and simulated input, and
 * checks what the player sees. StartWith edits the saved profile between two starts so that the
 * menu components read prepared progress. BuildMenu instead assembles a bare canvas in which
 * uimainmenu and mainmenutranstion share the same panel and button objects, so a call on either
 * component shows up in assertions made through the other. Most tests advance time with Host.Frame
 * or Host.Frames, then check scene names, active flags, positions or the EventSystem's selection.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    // Writes the profile that profilemanager keeps, with the given tasks done, then starts the game.
    static void StartWith(Action<profilemanager.profile> change)
    {
        Game.Fresh();
        Program.Start();
        string path = Game.folder + "/save/profile.at";
        var formatter = new BinaryFormatter();
        profilemanager.profile data;
        using (var file = File.OpenRead(path)) data = (profilemanager.profile)formatter.Deserialize(file);
        change(data);
        using (var file = File.Create(path)) formatter.Serialize(file, data);
        Game.Restart();
        Program.Start();
    }

    /// <summary>
    /// Both properties look the objects up again on every access, so they follow whichever
    /// "Manager" the latest start created.
    /// </summary>
    static Transform Manager { get { return GameObject.Find("Manager").transform; } }
    static string ToUnlock { get { return Manager.FindChild("tounlock").GetComponent<Text>().text; } }

    [Fact]
    public void Progress_opens_level_i_plus_1_once_2i_tasks_are_done_and_says_how_many_are_left()
    {
        // 7 tasks: level 4 (6 tasks) opens, level 5 (8 tasks) stays locked, one task to go.
        StartWith(p => { for (int i = 0; i < 3; i++) { p.completed[i] = true; p.secondsbonus[i] = true; } p.timebonus[0] = true; });
        // Children 0 to 29 are taken as the buttons for levels 1 to 30. With 7 tasks done, exactly
        // the first four, levels 1 to 4, must be interactable.
        for (int i = 0; i < 30; i++)
            Assert.Equal(i < 4, Manager.GetChild(i).GetComponent<Button>().interactable);
        Assert.Equal("You have to complete 1 more task to unlock next level.", ToUnlock);

        // All 30 levels with all three tasks done, 90 tasks in all, leave every button open and
        // switch the text to the finished message.
        StartWith(p => { for (int i = 0; i < 30; i++) p.completed[i] = p.secondsbonus[i] = p.timebonus[i] = true; });
        for (int i = 0; i < 30; i++) Assert.True(Manager.GetChild(i).GetComponent<Button>().interactable);
        Assert.Equal("You have unlocked all levels!", ToUnlock);
    }

    [Fact]
    public void Levelstatus_shows_the_tasks_and_on_pointerenter_seconds_and_time_used_against_required()
    {
        // Only index 1 is filled: completed and time bonus are set, the seconds bonus is left
        // false, 42 seconds are spent and 125.7 s are used.
        StartWith(p => { p.completed[1] = true; p.timebonus[1] = true; p.secondsspend[1] = 42; p.seconds[1] = 90; p.timespend[1] = 125.7f; p.time[1] = 61f; });
        Sprite check = new Sprite(), cross = new Sprite();
        levelstatus status = null;
        Host.Build(() =>
        {
            status = Program.Object("status", Manager).AddComponent<levelstatus>();
            // thislevel counts from 1 while the profile arrays count from 0, so level 2 reads the
            // index 1 entries set above.
            status.thislevel = 2;
            status.check = check; status.cross = cross;
            status.yourseconds = Program.Ui<Text>("yourseconds", status.transform);
            status.requiredseconds = Program.Ui<Text>("requiredseconds", status.transform);
            status.yourtime = Program.Ui<Text>("yourtime", status.transform);
            status.requiredtime = Program.Ui<Text>("requiredtime", status.transform);
            status.levelc = Program.Ui<Image>("levelc", status.transform);
            status.levels = Program.Ui<Image>("levels", status.transform);
            status.levelt = Program.Ui<Image>("levelt", status.transform);
        });
        // After one frame the three task icons show check, cross, check, following completed,
        // secondsbonus and timebonus. The number fields stay null until pointerenter.
        Host.Frame();
        Assert.Same(check, status.levelc.sprite);
        Assert.Same(cross, status.levels.sprite);
        Assert.Same(check, status.levelt.sprite);
        Assert.Null(status.yourseconds.text);

        status.pointerenter();
        Assert.Equal("42", status.yourseconds.text);
        // The required seconds come out as 30, not the 90 stored in p.seconds[1]. Times print as
        // mm:ss with the fraction dropped, so 125.7 s is 2 min 5 s, "02:05", and 61 s is "01:01".
        Assert.Equal("30", status.requiredseconds.text);
        Assert.Equal("02:05", status.yourtime.text);
        Assert.Equal("01:01", status.requiredtime.text);
    }

    /// <summary>
    /// Holds what BuildMenu wires up, so tests can reach both menu components and the plain alert
    /// object.
    /// </summary>
    class Menu
    {
        public uimainmenu ui;
        public mainmenutranstion slide;
        public GameObject kbmalert;
    }

    // The main menu's canvas: the panels, their first buttons and the event system.
    static Menu BuildMenu()
    {
        Game.Fresh();
        Program.Start();
        var m = new Menu();
        Host.Build(() =>
        {
            Program.Object("EventSystem").AddComponent<EventSystem>();
            GameObject canvas = Program.Object("Canvas");
            m.ui = canvas.AddComponent<uimainmenu>();
            m.slide = canvas.AddComponent<mainmenutranstion>();
            // Each panel and button is assigned to both components in one chained assignment, so
            // the two components act on the same objects.
            m.ui.mainmenu = m.slide.mainmenu = Program.Object("mainmenu", canvas.transform);
            m.ui.levelselect = m.slide.levelselect = Program.Object("levelselect", canvas.transform);
            m.ui.workshoplevels = m.slide.workshoplevels = Program.Object("workshoplevels", canvas.transform);
            m.ui.button_play = m.slide.buttonplay = Program.Ui<Button>("play", m.ui.mainmenu.transform).gameObject;
            m.ui.button_level1 = m.slide.buttonlevel1 = Program.Ui<Button>("level1", m.ui.levelselect.transform).gameObject;
            m.ui.button_openworkshop = m.slide.buttonopenworkshop = Program.Ui<Button>("openworkshop", m.ui.workshoplevels.transform).gameObject;
            // The two side panels start inactive and parked at x = -1000. The transitions slide
            // the chosen panel to x = -800, which the tests check after 70 frames.
            m.ui.levelselect.SetActive(false);
            m.ui.workshoplevels.SetActive(false);
            m.kbmalert = m.ui.kbmalert = Program.Object("kbmalert", canvas.transform);
            m.kbmalert.AddComponent<kbmalert>();
            m.kbmalert.SetActive(false);
            // The second alert carries isshaderlab, and buttonshaderlab shows this object rather
            // than the one buttonleveleditor shows.
            m.ui.kbmalertsl = Program.Object("kbmalertsl", canvas.transform);
            m.ui.kbmalertsl.AddComponent<kbmalert>().isshaderlab = true;
            m.ui.kbmalertsl.SetActive(false);
            foreach (Transform panel in new[] { m.ui.levelselect.transform, m.ui.workshoplevels.transform }) panel.localPosition = new Vector3(-1000, 0, 0);
        });
        m.ui.levelselect.transform.localPosition = m.ui.workshoplevels.transform.localPosition = new Vector3(-1000, 0, 0);
        Host.Frame();
        return m;
    }

    [Fact]
    public void Play_opens_level_select_and_escape_or_b_goes_back_to_the_main_menu()
    {
        Menu m = BuildMenu();
        // After these two calls the main panel is inactive, the level select is active with its
        // first level button selected, and 70 frames bring it to x = -800.
        m.ui.buttonplay();
        m.slide.tolevelselect();
        Assert.False(m.ui.mainmenu.active);
        Assert.True(m.ui.levelselect.active);
        Assert.Same(m.ui.button_level1, EventSystem.current.selected);
        Host.Frames(70);
        Assert.Equal(-800f, m.ui.levelselect.transform.localPosition.x);

        // The key is held for exactly one frame before release, so the back action must be read
        // while the key is down.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Host.Release(KeyCode.Escape);
        Assert.True(m.ui.mainmenu.active);
        Assert.False(m.ui.levelselect.active);
        Assert.Same(m.ui.button_play, EventSystem.current.selected);

        m.ui.buttonworkshoplevels();
        Assert.True(m.ui.workshoplevels.active);
        // Joystick button 1 acts as the same back action as Escape, here from the workshop panel.
        Host.Press(KeyCode.JoystickButton1);
        Host.Frame();
        Assert.False(m.ui.workshoplevels.active);
        Assert.True(m.ui.mainmenu.active);
    }

    [Fact]
    public void The_workshop_panel_slides_in_while_level_select_goes_out()
    {
        Menu m = BuildMenu();
        m.slide.tolevelselect();
        Host.Frames(70);
        m.slide.toworkshoplevels();
        Host.Frames(70);
        // Switching panels moves the incoming one to x = -800 and returns the outgoing one to its
        // parked x = -1000 within the same 70 frames.
        Assert.Equal(-800f, m.ui.workshoplevels.transform.localPosition.x);
        Assert.Equal(-1000f, m.ui.levelselect.transform.localPosition.x);
        Assert.Same(m.ui.button_openworkshop, EventSystem.current.selected);
    }

    [Fact]
    public void The_editors_open_at_once_without_a_controller_and_behind_kbmalert_with_one()
    {
        Menu m = BuildMenu();
        m.ui.buttonleveleditor();
        Host.Frame();
        // With no joystick reported, the level editor loads on the next frame.
        Assert.Equal("leveleditor", Application.loadedLevelName);

        m = BuildMenu();
        // Once a joystick named "pad" is present, both editor buttons only show their alert and
        // the scene stays on the main menu. Joystick button 1 closes both alerts, and Space
        // confirms the shader lab alert, which then loads.
        Host.SetJoysticks("pad");
        m.ui.buttonshaderlab();
        Assert.True(m.ui.kbmalertsl.active);
        Assert.Equal("mainmenu", Application.loadedLevelName);
        m.ui.buttonleveleditor();
        Assert.True(m.kbmalert.active);
        Host.Press(KeyCode.JoystickButton1);
        Host.Frame();
        Assert.False(m.kbmalert.active);
        Assert.False(m.ui.kbmalertsl.active);
        m.ui.buttonshaderlab();
        Host.Press(KeyCode.Space);
        Host.Frame();
        Assert.Equal("shaderlab", Application.loadedLevelName);
    }

    [Fact]
    public void Workshop_quit_and_the_steam_overlay_pages_use_the_games_app_id()
    {
        Menu m = BuildMenu();
        // Game.Log returns the text logged while the two buttons run. Both overlay pages must
        // carry the same id, 474830.
        string log = Game.Log(() => { m.ui.buttonachievements(); m.ui.buttonopenworkshop(); });
        Assert.Contains("Steam overlay: http://steamcommunity.com/profiles/1/stats/474830/achievements/", log);
        Assert.Contains("Steam overlay: http://steamcommunity.com/app/474830/workshop/", log);

        // buttonquit must set Application.quit without leaving the scene, since buttonworkshop
        // still loads customlevel on the next frame.
        m.ui.buttonquit();
        Assert.True(Application.quit);
        m.ui.buttonworkshop();
        Host.Frame();
        Assert.Equal("customlevel", Application.loadedLevelName);
    }

    [Fact]
    public void Menu_platforms_ease_and_the_roamer_plays_a_roam()
    {
        Menu m = BuildMenu();
        mainmenuplatform platform = null;
        Animator roamer = null;
        Host.Build(() =>
        {
            platform = Program.Object("platform").AddComponent<mainmenuplatform>();
            roamer = Program.Object("roamer").AddComponent<Animator>();
            roamer.gameObject.AddComponent<mmroamer>();
            roamer.gameObject.AddComponent<disablemmanim>();
        });
        // Down reaches y = -3 within 70 frames. After Up the platform is still partway at 30
        // frames and back at 0 by 70, so the move is spread over frames rather than done at once.
        platform.Down();
        Host.Frames(70);
        Assert.Equal(-3f, platform.transform.localPosition.y);
        platform.Up();
        Host.Frames(30);
        Assert.InRange(platform.transform.localPosition.y, -3f, 0f);
        Host.Frames(40);
        Assert.Equal(0f, platform.transform.localPosition.y);

        // After those frames the roamer's Animator is in one of roam1 to roam4. disableanim then
        // turns that Animator off.
        Assert.Matches("^roam[1-4]$", roamer.state);
        roamer.GetComponent<disablemmanim>().disableanim();
        Assert.False(roamer.enabled);
    }

    [Fact]
    public void Opening_level_7_shows_07_fades_out_and_loads_build_index_7()
    {
        Game.Fresh();
        Program.Start();
        loadlevel load = GameObject.Find("Manager").GetComponent<loadlevel>();
        Image bar = load.loadingBar;
        // The level number is padded to two digits, so 7 becomes "07". The loading image is hidden
        // within 30 frames, and level7 must load within 200 frames with build index 7, the bar
        // left at 0.9 and the menu's Manager gone.
        load.ClickAsync(7);
        Assert.Equal("07", load.leveltext.text);
        Host.Frames(30);
        Assert.False(load.loadingImage.active);
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "level7", 200));
        Assert.Equal(7, Application.loadedLevel);
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Assert.Null(GameObject.Find("Manager"));
        Assert.Empty(Host.errors);
    }
}
