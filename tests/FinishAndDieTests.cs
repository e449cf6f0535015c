/*
 * Drives level scenes built by Level.Open through their endings: reaching an exit, saving records
 * through profilemanager.savedata, dying on hazards with and without a checkpoint, restarting from
 * the fail screen and taking the level 30 branch. Each test calls Level.Open, which empties the
 * home folder, so no profile or achievement from an earlier test carries over. Objects a test
 * needs are added through the build callback of Level.Open. Triggers and collisions are raised
 * with SendMessage and the robot's PolygonCollider2D rather than by physics. Results are read back
 * from the UI texts, from the profile file deserialized with BinaryFormatter and from the
 * achievement file.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class FinishAndDieTests
{
    /// <summary>
    /// Reads the profile from disk on each call, so an assertion sees what was last written to
    /// save/profile.at and not a copy held by the test.
    /// </summary>
    static profilemanager.profile Profile()
    {
        using (var file = File.OpenRead(Game.folder + "/save/profile.at"))
            return (profilemanager.profile)new BinaryFormatter().Deserialize(file);
    }

    /// <summary>
    /// The polygon collider is the one handed to trigger and collision handlers; the robot's
    /// BoxCollider2D is added disabled.
    /// </summary>
    static Collider2D RobotCollider { get { return Level.Robot.GetComponent<PolygonCollider2D>(); } }
    /// <summary>
    /// The results panel sits under the HUD; Result reads the Text of one of its named children.
    /// </summary>
    static Transform Results { get { return Level.Ui.Find("escapedui"); } }
    static string Result(string name) { return Results.Find(name).GetComponent<Text>().text; }

    // Opens the level with its exit and drives the robot into the exit with these seconds and time.
    static void Escape(string level, int secondsleft, float time)
    {
        // exit stays null until the build callback runs while the level loads, and it is set
        // before Open returns.
        escapetrigger exit = null;
        Level.Open(level, 90, 60f, scene => { exit = Program.Object("exit").AddComponent<escapetrigger>(); exit.isexit = true; });
        // The stats are set after Open so they replace the manager's starting values; with 90
        // level seconds, 70 left means 20 used.
        Level.Stats.secondsleft = secondsleft;
        Level.Stats.time = time;
        // The exit's trigger handler is called directly with the robot collider, in place of a
        // physics contact.
        exit.SendMessage("OnTriggerEnter2D", RobotCollider);
    }

    [Fact]
    public void Reaching_the_exit_fills_the_results_panel_saves_the_record_and_offers_the_next_level()
    {
        Escape("level1", 70, 45.5f);

        Assert.True(Results.gameObject.active);
        // 90 seconds minus 70 left gives the 20 shown; 45.5 s of time shows as 00:45, and the 60 s
        // due time as 01:00.
        Assert.Equal("20", Result("escapedseconds"));
        Assert.Equal("30", Result("dueescapedseconds"));
        Assert.Equal("00:45", Result("escapedtime"));
        Assert.Equal("01:00", Result("dueelapsedtime"));
        Assert.Equal("Level 01 Completed!", Result("levelcompleted"));
        Sprite check = Level.Manager.GetComponent<escape>().check;
        Assert.Same(check, Results.Find("secondscompleted").GetComponent<Image>().sprite);
        Assert.Same(check, Results.Find("timecompleted").GetComponent<Image>().sprite);
        Assert.Same(Results.Find("nextlevel").gameObject, EventSystem.current.selected);
        Assert.True(GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled);

        // Index 0 of each profile array is level 1.
        profilemanager.profile p = Profile();
        Assert.True(p.completed[0] && p.secondsbonus[0] && p.timebonus[0]);
        Assert.Equal(20, p.secondsspend[0]);
        Assert.Equal(45.5f, p.timespend[0]);
        Assert.Contains("ACH_MASTER_LEVEL_1", Game.Achievements());
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Without_the_tasks_for_the_next_level_restart_is_offered_and_level_30_says_GG()
    {
        // 10 of 90 seconds left and 70 s past the 60 s due time earn neither bonus, so the check
        // images stay empty and the next level stays locked.
        Escape("level4", 10, 70f);
        Assert.Null(Results.Find("secondscompleted").GetComponent<Image>().sprite);
        Assert.Null(Results.Find("timecompleted").GetComponent<Image>().sprite);
        Assert.False(Results.Find("nextlevel").GetComponent<Button>().interactable);
        Assert.True(Results.Find("tounlocknextlevel").gameObject.active);
        Assert.Same(Results.Find("restartlevel").gameObject, EventSystem.current.selected);
        levelcontroller progress = Level.Manager.GetComponent<levelcontroller>();
        Assert.Equal(3, progress.getnextlockedlevel());      // one task: levels 1-3 are open, as in the menu
        // A perfect run, all 90 seconds left and zero time, is saved for levels 1 and 2.
        Level.Stats.secondsleft = 90;
        Level.Stats.time = 0f;
        Level.Manager.GetComponent<profilemanager>().savedata(1);
        Level.Manager.GetComponent<profilemanager>().savedata(2);
        Assert.Equal(4, progress.getnextlockedlevel());      // seven tasks now open level 4

        // Open empties the home folder again, so level 30 is checked on a fresh profile.
        Escape("level30", 90, 0f);
        Assert.Equal("Level 30 Completed!", Result("levelcompleted"));
        Assert.Equal("GG", Result("tounlocknextlevel"));
    }

    /// <summary>
    /// Saves a level 1 run with the given seconds left and time without going through the exit, so
    /// each call meets the record stored by the call before it.
    /// </summary>
    static void Finish(int secondsleft, float time)
    {
        Level.Stats.secondsleft = secondsleft;
        Level.Stats.time = time;
        Level.Manager.GetComponent<profilemanager>().savedata(1);
    }

    [Fact]
    public void A_record_is_replaced_only_by_a_better_run_as_savedata_rules()
    {
        // Seconds used are 90 minus seconds left, and the due time is 60 s.
        Level.Open("level1", 90, 60f);
        Finish(30, 70f);                       // first completion: 60 seconds, no bonus
        Assert.Equal(60, Profile().secondsspend[0]);
        Assert.False(Profile().secondsbonus[0] || Profile().timebonus[0]);
        Finish(30, 50f);                       // faster without both bonuses: saved
        Assert.Equal(50f, Profile().timespend[0]);
        Assert.True(Profile().timebonus[0]);
        Finish(10, 55f);                       // worse in both: kept
        Assert.Equal(60, Profile().secondsspend[0]);
        Assert.Equal(50f, Profile().timespend[0]);
        Finish(70, 40f);                       // both bonuses: saved
        Assert.True(Profile().secondsbonus[0] && Profile().timebonus[0]);
        Finish(65, 30f);                       // with both bonuses, more seconds used: kept
        Assert.Equal(20, Profile().secondsspend[0]);
        Assert.Equal(40f, Profile().timespend[0]);
        Finish(70, 39f);                       // no slower in both: saved
        Assert.Equal(39f, Profile().timespend[0]);
        // time and seconds hold the level's limits given to Open, not values from a run.
        Assert.Equal(60f, Profile().time[0]);
        Assert.Equal(90, Profile().seconds[0]);
    }

    [Fact]
    public void Achievements_for_zero_seconds_a_finish_just_under_the_due_time_and_all_levels()
    {
        Level.Open("level1", 90, 60f);
        // 80 s is past the 60 s due time, so the millisecond achievement is not given.
        Finish(50, 80f);
        Assert.DoesNotContain("ACH_BEAT_WITH_MILLISECONDS", Game.Achievements());
        // Zero seconds left, and 59.5 s finishes under a second before the 60 s due time; with all
        // 90 seconds used, the master achievement is still expected to be missing.
        Finish(0, 59.5f);
        Assert.Contains("ACH_BEAT_LEVEL_WITH_0_SEC", Game.Achievements());
        Assert.Contains("ACH_BEAT_WITH_MILLISECONDS", Game.Achievements());
        Assert.DoesNotContain("ACH_MASTER_LEVEL_1", Game.Achievements());
        Assert.DoesNotContain("ACH_BEAT_ALL_LEVELS", Game.Achievements());

        profilemanager pm = Level.Manager.GetComponent<profilemanager>();
        // Saving levels 2 to 30 on top of level 1 completes all 30 levels.
        for (int level = 2; level <= 30; level++) { Level.Stats.secondsleft = 50; pm.savedata(level); }
        Assert.Contains("ACH_BEAT_ALL_LEVELS", Game.Achievements());
    }

    [Fact]
    public void Spent_seconds_add_up_in_the_steam_stat_and_the_stored_callback_runs()
    {
        Level.Open("level1");
        SteamStatsAndAchievements steam = Level.Manager.GetComponent<SteamStatsAndAchievements>();
        // 5 plus 7 gives the 12 read back; the frame lets the store callback write to the console
        // while the log is still captured.
        string log = Game.Log(() => { steam.spendseconds(5); steam.spendseconds(7); Host.Frame(); });
        int spent;
        Steamworks.SteamUserStats.GetStat("secondsspend", out spent);
        Assert.Equal(12, spent);
        Assert.Contains("secondsspend=12", File.ReadAllText(Steamworks.SteamClient.folder + "/stats.txt"));
        Assert.Contains("StoreStats - success", log);
    }

    [Fact]
    public void A_hazard_with_a_checkpoint_reached_leaves_a_wreck_and_puts_the_robot_above_the_point()
    {
        atpoint point = null, other = null;
        acid pool = null;
        // Both checkpoints and the acid pool are added while level2 loads; apmanager lists the two
        // points in order.
        Level.Open("level2", 90, 60f, scene =>
        {
            point = Level.Checkpoint(1, new Vector3(5, 1, 0));
            other = Level.Checkpoint(2, new Vector3(9, 1, 0));
            Program.Object("atpoints").AddComponent<apmanager>().points = new[] { point.gameObject, other.gameObject };
            pool = Program.Object("acid").AddComponent<acid>();
            pool.killer = "acid";
        });
        // One frame passes so the added objects have been updated once before the checkpoint is
        // touched.
        Host.Frame();
        // Touching point 1 makes it current: its green light gets the green material and its
        // light, while point 2 stays red.
        point.SendMessage("OnTriggerEnter2D", RobotCollider);
        atpointmanager points = Level.Manager.GetComponent<atpointmanager>();
        Assert.Equal(1, points.currentpoint);
        Transform green = point.transform.Find("atpointlights").Find("greenlight");
        Assert.Equal("green (Instance)", green.GetComponent<MeshRenderer>().material.name);
        Assert.True(green.Find("light").gameObject.active);
        Assert.Equal("red (Instance)", other.transform.Find("atpointlights").Find("redlight").GetComponent<MeshRenderer>().material.name);

        // The robot is moved away from the checkpoint and given speed so the respawn can be seen
        // to reset both.
        Level.Robot.transform.position = new Vector3(20, 3, 0);
        Level.Robot.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 2);
        pool.SendMessage("OnTriggerEnter2D", RobotCollider);
        Assert.False(Level.Robot.GetComponent<animationcontroller>().died);
        // Respawn is at the checkpoint's (5, 1) raised by 0.8, so (5, 1.8), at a cost of one
        // second: 90 becomes 89.
        Assert.Equal(new Vector2(5, 1.8f), (Vector2)Level.Robot.transform.position);
        Assert.Equal(Vector2.zero, Level.Robot.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(89, Level.Stats.secondsleft);
        Assert.Equal(1, point.GetComponent<Animation>().plays);
        // The wreck stays where the robot died, at (20, 3).
        GameObject wreck = GameObject.Find("dead38(Clone)");
        Assert.Equal(new Vector2(20, 3), (Vector2)wreck.transform.position);

        pool.SendMessage("OnTriggerEnter2D", RobotCollider);   // within 0.1 s: no second death
        Assert.Equal(89, Level.Stats.secondsleft);
        // After 190 frames the wreck is expected to be gone.
        Host.Frames(190);
        Assert.Null(GameObject.Find("dead38(Clone)"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void A_hazard_without_a_checkpoint_breaks_the_robot_and_shows_the_fail_screen()
    {
        spinekill spine = null;
        // With no checkpoint reached, the spine's collision breaks the robot for good.
        Level.Open("level2", 90, 60f, scene => { spine = Program.Object("spine").AddComponent<spinekill>(); spine.killer = "spine"; });
        spine.SendMessage("OnCollisionEnter2D", new Collision2D(Level.Robot));
        animationcontroller robot = GameObject.Find("AT-38").GetComponent<animationcontroller>();
        Assert.True(robot.died);
        // A broken robot loses the Player tag, its wheel is no longer under it, a part named 1
        // appears and the suspension gets its own Rigidbody2D.
        Assert.Equal("Untagged", robot.tag);
        Assert.Null(robot.transform.Find("wheel"));
        Assert.NotNull(GameObject.Find("1"));
        Assert.NotNull(GameObject.Find("susp").GetComponent<Rigidbody2D>());
        Assert.False(robot.GetComponent<playercontroller>().enabled);
        Transform fail = Level.Ui.Find("fail");
        Assert.True(fail.gameObject.active);
        Assert.Equal("press any key to restart", fail.GetComponent<restarter>().middletext.text);
        Assert.Equal("or esc for main menu", fail.GetComponent<restarter>().subtext.text);
        Assert.False(Level.Ui.GetComponent<uicontroller>().enabled);
    }

    [Fact]
    public void A_closing_gate_crushes_and_the_beam_kills_what_it_reaches()
    {
        Animator gate = null;
        // The crusher sits under gate/door, so the gate Animator's state decides whether a
        // collision kills: gateopen does not, gateclose does.
        Level.Open("level3", 90, 60f, scene =>
        {
            gate = Program.Object("gate").AddComponent<Animator>();
            Program.Object("crusher", Program.Object("door", gate.transform).transform).AddComponent<gatecrush>();
        });
        GameObject crusher = GameObject.Find("crusher");
        gate.Play("gateopen");
        crusher.SendMessage("OnCollisionEnter2D", new Collision2D(Level.Robot));
        Assert.False(Level.Robot.GetComponent<animationcontroller>().died);
        gate.Play("gateclose");
        crusher.SendMessage("OnCollisionEnter2D", new Collision2D(Level.Robot));
        Assert.True(Level.Robot.GetComponent<animationcontroller>().died);

        // A second Open starts over on a fresh folder and builds a beam from x = -4 to a target at
        // x = 4.
        Level.Open("level3", 90, 60f, scene =>
        {
            GameObject source = Program.Object("beam");
            source.transform.position = new Vector3(-4, 0, 0);
            source.AddComponent<EllipsoidParticleEmitter>();
            movingspine beam = source.AddComponent<movingspine>();
            beam.target = Program.Object("beamtarget").transform;
            beam.target.position = new Vector3(4, 0, 0);
        });
        // The robot is put on layer 13, first outside the beam at x = 10, then inside it at x = 1;
        // a frame after each move lets the beam check what it reaches.
        Level.Robot.layer = 13;
        Level.Robot.transform.position = new Vector3(10, 0, 0);
        Host.Frame();
        Assert.False(Level.Robot.GetComponent<animationcontroller>().died);
        Level.Robot.transform.position = new Vector3(1, 0, 0);
        Host.Frame();
        Assert.True(Level.Robot.GetComponent<animationcontroller>().died);
    }

    /// <summary>
    /// Opens the scene, breaks the robot with a spine at once and returns the fail screen's
    /// restarter; the guard keeps a second spine from being added when the callback runs for
    /// another scene.
    /// </summary>
    static restarter Die(string scene)
    {
        spinekill spine = null;
        Level.Open(scene, 90, 60f, s => { if (!GameObject.Find("spine")) spine = Program.Object("spine").AddComponent<spinekill>(); });
        spine.SendMessage("OnCollisionEnter2D", new Collision2D(Level.Robot));
        Host.Frame();
        return Level.Ui.Find("fail").GetComponent<restarter>();
    }

    [Fact]
    public void After_dying_any_key_reloads_the_level_and_escape_twice_goes_to_the_main_menu()
    {
        restarter r = Die("level5");
        // A key other than escape reloads the level that was playing.
        Host.Press(KeyCode.R);
        Host.Frame();
        Assert.Equal("level5", Application.loadedLevelName);
        Assert.False(Level.Robot.GetComponent<animationcontroller>().died);

        r = Die("level5");
        // The first Escape only asks for confirmation; the key is released so the next press
        // counts as a new one.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Host.Release(KeyCode.Escape);
        Assert.Equal("Are you sure ?", r.headertext.text);
        Assert.Equal("level5", Application.loadedLevelName);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("mainmenu", Application.loadedLevelName);

        // Dying in level30.2 restarts from level30, not from the branch scene.
        Die("level30.2");
        Host.Press(KeyCode.Space);
        Host.Frame();
        Assert.Equal("level30", Application.loadedLevelName);
    }

    [Fact]
    public void Level_30_branch_zone_keeps_the_manager_fades_to_white_and_loads_level30_2()
    {
        toplus30 zone = null;
        Level.Open("level30", 90, 60f, scene =>
        {
            // The callback also runs when level30.2 is built; the guard adds the zone only in
            // level30.
            if (scene != "level30") return;
            zone = Program.Object("toplus30").AddComponent<toplus30>();
            zone.to302 = true;
        });
        // The Manager is held here to check that level30.2 keeps the same object.
        GameObject manager = Level.Manager;
        // Child 1 of the HUD is the overlay and its child 0 is the white image.
        Image white = Level.Ui.GetChild(1).GetChild(0).GetComponent<Image>();
        zone.SendMessage("OnTriggerEnter2D", RobotCollider);
        zone.SendMessage("OnTriggerStay2D", RobotCollider);
        Assert.Equal(1f, Level.Robot.GetComponent<Rigidbody2D>().velocity.x);
        // Up to 200 frames are allowed for the fade and the load.
        Assert.True(Host.RunUntil(() => Application.loadedLevelName == "level30.2", 200));
        Assert.Same(manager, GameObject.Find("Manager"));
        Assert.Equal(1f, white.color.a);
    }
}
