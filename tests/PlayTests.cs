/*
 * Plays levels through Level.Open, whose callback adds test objects to the loaded scene. The robot
 * and the level's devices are then moved with simulated axes, key taps, trigger and collision
 * messages, and counted frames. Small builders make the parts each device looks up by child name
 * or component: Ground, Target, Timer, Piece and KeyBox. Assertions read level state through
 * Level.Stats, Level.Robot, Level.Manager and Level.Ui, and later tests cover the pause and
 * settings menu, training mode, controller hints and the noise, lightning and spinner helpers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Both properties look up the robot's components on every use, so they follow Level.Robot
    /// after a reload.
    /// </summary>
    static Collider2D RobotCollider { get { return Level.Robot.GetComponent<PolygonCollider2D>(); } }
    static Rigidbody2D RobotBody { get { return Level.Robot.GetComponent<Rigidbody2D>(); } }

    /// <summary>
    /// Builds a 10-unit-wide box collider on the given layer. The tests use layer 8 as ground and
    /// layer 9 as a platform the robot gets parented to.
    /// </summary>
    static GameObject Ground(int layer, Vector3 position)
    {
        GameObject ground = Program.Object("ground");
        ground.layer = layer;
        ground.transform.position = position;
        ground.transform.localScale = new Vector3(10, 1, 1);
        ground.AddComponent<BoxCollider2D>();
        return ground;
    }

    [Fact]
    public void The_robot_drives_by_the_move_axis_jumps_only_when_grounded_and_rides_platforms()
    {
        GameObject ground = null;
        Level.Open("level5", 90, 60f, s => { ground = Ground(8, new Vector3(0, -1.11f, 0)); });
        Host.SetAxis("move", 1);
        Host.Frame();
        WheelJoint2D wheel = Level.Robot.GetComponent<WheelJoint2D>();
        Assert.True(wheel.useMotor);
        // The motor speed has the opposite sign to the axis: +1 gives -1000 and -1 gives +1000.
        // The -1 input also plays the turnleft state on the bodyturner.
        Assert.Equal(-1000f, wheel.motor.motorSpeed);
        Host.SetAxis("move", -1);
        Host.Frame();
        Assert.Equal(1000f, wheel.motor.motorSpeed);
        Assert.Equal("turnleft", Level.Robot.transform.Find("bodyturner").GetComponent<Animator>().state);

        Host.SetAxis("move", 0);
        // With no input the motor is released, and one frame brings the horizontal speed from 2 to
        // 1.8, a factor of 0.9.
        RobotBody.velocity = new Vector2(2, 0);
        Host.Frame();
        Assert.False(wheel.useMotor);
        Assert.Equal(1.8f, RobotBody.velocity.x, 4);

        Host.Press(KeyCode.Space);
        Host.Frame();
        // A grounded Space press sets vertical speed 6.5. With Space still held for 14 more frames
        // it reaches 14 and the left afterburner emits.
        Assert.Equal(6.5f, RobotBody.velocity.y);
        ground.SetActive(false);                 // in the air: held 0.2 s, the longer jump
        Host.Frames(14);
        Assert.Equal(14f, RobotBody.velocity.y);
        Assert.True(Level.Robot.transform.Find("l_afterburner").GetComponent<ParticleSystem>().enableEmission);
        Host.Release(KeyCode.Space);
        Host.Frames(20);
        RobotBody.velocity = Vector2.zero;
        // Tapped in the air, W leaves the vertical speed at 0.
        Game.Tap(KeyCode.W);
        Assert.Equal(0f, RobotBody.velocity.y);

        // A layer-9 box under the robot becomes the robot's parent after one frame. Moving that
        // box to layer 8 unparents the robot on the next frame.
        GameObject platform = Ground(9, new Vector3(0, -1.11f, 0));
        Host.Frame();
        Assert.Same(platform.transform, Level.Robot.transform.parent);
        platform.layer = 8;
        Host.Frame();
        Assert.Null(Level.Robot.transform.parent);
    }

    [Fact]
    public void The_robot_idles_after_30_seconds_and_tab_zooms_the_camera_out()
    {
        Level.Open("level5");
        // 30 s at 60 frames per second, plus five frames, reaches idle1. Holding Tab puts campivot
        // at z = -6, and releasing it brings campivot back to -2 within two frames.
        Host.Frames(60 * 30 + 5);
        Assert.Equal("idle1", Level.Robot.transform.Find("body").GetComponent<Animator>().state);
        Host.Press(KeyCode.Tab);
        Host.Frames(2);
        Assert.Equal(-6f, GameObject.Find("campivot").transform.position.z);
        Host.Release(KeyCode.Tab);
        Host.Frames(2);
        Assert.Equal(-2f, GameObject.Find("campivot").transform.position.z);
    }

    /// <summary>
    /// Builds a target object with an Animator, the component T and an _objectstatus of the given
    /// type.
    /// </summary>
    static GameObject Target<T>(string name, _objectstatus.type type) where T : Component
    {
        GameObject g = Program.Object(name);
        g.AddComponent<Animator>();
        g.AddComponent<T>();
        g.AddComponent<_objectstatus>().Type = type;
        return g;
    }

    /// <summary>
    /// Builds a timer with a trigger collider, a sound source, a timer_case child whose material
    /// name carries the colour, a count text and the linked object.
    /// </summary>
    static timer Timer(GameObject target, string colour)
    {
        GameObject t = Program.Object("timer");
        t.AddComponent<AudioSource>();
        t.AddComponent<BoxCollider2D>().isTrigger = true;
        Program.Object("timer_case", t.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material { name = colour };
        timer timer = t.AddComponent<timer>();
        timer.counttext = Program.Ui<Text>("count", t.transform);
        timer._object = target;
        return timer;
    }

    [Fact]
    public void A_timer_pays_its_seconds_and_runs_the_gate_after_them()
    {
        timer t = null;
        GameObject gate = null;
        Level.Open("level6", 90, 60f, s => { gate = Target<gate>("gate", _objectstatus.type.gate); t = Timer(gate, "1-Red"); });
        // The trigger message puts the robot in range. Alpha3 then pays 3 of 90 seconds, leaving
        // 87, shown both on the timer and on the robot's pointer text.
        t.SendMessage("OnTriggerEnter2D", RobotCollider);
        Game.Tap(KeyCode.Alpha3);
        Host.Frame();
        Assert.Equal(87, Level.Stats.secondsleft);
        Assert.Equal("3", t.counttext.text);
        Assert.Equal("3", Level.Robot.GetComponent<animationcontroller>().secpointertext.text);
        Game.Tap(KeyCode.Alpha1);                // one at a time
        Assert.Equal(87, Level.Stats.secondsleft);

        // The gate runs only after the paid seconds elapse, within 200 frames. It opens and is
        // marked busy while the count reads 0, and after it closes the count shows "-".
        Assert.True(Host.RunUntil(() => gate.GetComponent<gate>().doit, 200));
        Assert.Equal("gateopen", gate.GetComponent<Animator>().state);
        Host.Frame();
        Assert.True(gate.GetComponent<_objectstatus>().isbusy);
        Assert.Equal("0", t.counttext.text);
        Assert.True(Host.RunUntil(() => gate.GetComponent<Animator>().state == "gateclose", 80));
        Host.Frame();
        Assert.Equal("-", t.counttext.text);
        int spent;
        // The spent seconds are recorded in the Steam stat secondsspend, 3 here.
        Steamworks.SteamUserStats.GetStat("secondsspend", out spent);
        Assert.Equal(3, spent);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void A_timer_tints_the_robot_and_warns_when_seconds_are_short()
    {
        timer t = null;
        Level.Open("level6", 90, 60f, s => t = Timer(null, "3-Blue"));     // placed with no linked object
        t.SendMessage("OnTriggerEnter2D", RobotCollider);
        // After a Keypad2 tap and 60 frames the robot's material is mostly blue, like the timer's
        // "3-Blue" material. 240 frames later its red channel is above 0.9.
        Game.Tap(KeyCode.Keypad2);
        Host.Frames(60);
        Material paint = Level.Robot.GetComponent<abpcolor>().mat;
        Assert.True(paint.color.b > 0.9f && paint.color.r < 0.2f);
        Host.Frames(240);
        Assert.True(paint.color.r > 0.9f);

        // With 2 seconds left a 3-second request is refused: the warning text shows, nothing is
        // taken, and the warning hides within 70 frames.
        Level.Stats.secondsleft = 2;
        Game.Tap(KeyCode.Alpha3);
        Transform warn = Level.Ui.Find("status").Find("warn");
        Assert.Equal("Not enough seconds.", warn.GetComponent<Text>().text);
        Assert.Equal(2, Level.Stats.secondsleft);
        Host.Frames(70);
        Assert.False(warn.gameObject.active);
    }

    [Fact]
    public void The_radial_menu_picks_seconds_by_the_right_stick_and_sends_them_on_release()
    {
        timer t = null;
        Level.Open("level6", 90, 60f, s => t = Timer(Target<gate>("gate", _objectstatus.type.gate), "2-Magenta"));
        t.SendMessage("OnTriggerEnter2D", RobotCollider);
        // While shift is held, time runs at 0.1 and the controllerinput panel shows. Letting go
        // sends the stick's 4 seconds, taking 90 to 86, and normal speed returns the frame after.
        Host.SetAxis("shift", 1);
        Host.SetAxis("rightstickx", 1);
        Host.SetAxis("rightsticky", 1);          // 45 degrees: 4 seconds
        Host.Frames(2);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(Level.Ui.Find("controllerinput").gameObject.active);
        Host.SetAxis("shift", 0);
        Host.Frame();
        Assert.Equal(86, Level.Stats.secondsleft);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Makes a named object with empty named children, for devices that find their parts by child
    /// name.
    /// </summary>
    static GameObject Piece(string name, params string[] children)
    {
        GameObject g = Program.Object(name);
        foreach (string c in children) Program.Object(c, g.transform);
        return g;
    }

    [Fact]
    public void Targets_spine_boostzone_floater_platform_and_warp_do_their_run()
    {
        GameObject spine = null, boost = null, lift = null, platform = null, warpa = null, warpb = null;
        Level.Open("level7", 90, 60f, s =>
        {
            spine = Piece("spine", "collider");
            spine.AddComponent<Animator>(); spine.AddComponent<spine>();
            boost = Piece("boost", "particle", "back", "front");
            boost.transform.Find("particle").gameObject.AddComponent<EllipsoidParticleEmitter>();
            boostzone b = boost.AddComponent<boostzone>();
            b.back = boost.transform.Find("back"); b.front = boost.transform.Find("front");
            b.back.gameObject.AddComponent<MeshRenderer>(); b.front.gameObject.AddComponent<MeshRenderer>();
            b.on = new Material { name = "on" }; b.off = new Material { name = "off" }; b.edge = new Material { name = "edge" };
            lift = Piece("floater", "particle", "Spotlight", "body");
            lift.transform.Find("particle").gameObject.AddComponent<EllipsoidParticleEmitter>();
            floater f = lift.AddComponent<floater>();
            f.body = lift.transform.Find("body"); f.body.gameObject.AddComponent<MeshRenderer>();
            f.on = b.on; f.off = b.off; f.edge = b.edge;
            platform = Program.Object("platform");
            movingplatform m = platform.AddComponent<movingplatform>();
            // Two steps, from x = 0 to x = 2, each at speed 1.
            m.step = new[] { Vector2.zero, new Vector2(2, 0) };
            m.stepspeed = new[] { 1f, 1f };
            warpa = Piece("warpa", "particle", "Spotlight", "warpposition");
            warpb = Piece("warpb", "particle", "Spotlight", "warpposition");
            warpb.transform.Find("warpposition").position = new Vector3(30, 4, 0);
            foreach (GameObject w in new[] { warpa, warpb }) w.transform.Find("particle").gameObject.AddComponent<EllipsoidParticleEmitter>();
            warpa.AddComponent<warp>().warptarget = warpb;
            warpb.AddComponent<warp>().warptarget = warpa;
        });

        // run disables the spine's collider child and plays spineoff. After 70 frames both are
        // back.
        spine.SendMessage("run");
        Assert.False(spine.transform.Find("collider").gameObject.active);
        Assert.Equal("spineoff", spine.GetComponent<Animator>().state);

        boost.SendMessage("run");
        // Renderers return instanced copies, hence "on (Instance)". Slot 2 of each side's
        // materials shows the zone's state.
        Assert.Equal("on (Instance)", boost.transform.Find("back").GetComponent<MeshRenderer>().materials[2].name);
        boost.SendMessage("OnTriggerStay2D", RobotCollider);
        lift.SendMessage("run");
        lift.SendMessage("OnTriggerStay2D", RobotCollider);
        RobotBody.velocity = Vector2.zero;
        // After three frames in both zones the robot moves at 2.9 to 3 horizontally and 3
        // vertically, and the boost zone emits. By 70 frames the zone and the floater's spotlight
        // are off, upward speed is at most 6, and the platform sits at its second step, x = 2.
        platform.SendMessage("run");
        Host.Frames(3);
        Assert.InRange(RobotBody.velocity.x, 2.9f, 3f);
        Assert.Equal(3f, RobotBody.velocity.y, 3);
        Assert.True(boost.transform.Find("particle").GetComponent<EllipsoidParticleEmitter>().emit);

        Host.Frames(70);
        Assert.True(spine.transform.Find("collider").gameObject.active);
        Assert.Equal("spineon", spine.GetComponent<Animator>().state);
        Assert.False(boost.GetComponent<boostzone>().doit);
        Assert.Equal("off (Instance)", boost.transform.Find("front").GetComponent<MeshRenderer>().materials[2].name);
        Assert.False(lift.transform.Find("Spotlight").gameObject.active);
        Assert.True(RobotBody.velocity.y <= 6f);
        Assert.Equal(2f, platform.transform.localPosition.x, 3);

        // The warp needs the trigger message before run. The robot then lands on the other warp's
        // warpposition, (30, 4), a full white overlay fades to alpha 0 within 30 frames, and the
        // target warp emits one particle.
        warpa.SendMessage("OnTriggerEnter2D", RobotCollider);
        warpa.SendMessage("run");
        Assert.Equal(new Vector2(30, 4), (Vector2)Level.Robot.transform.position);
        Image white = GameObject.Find("white").GetComponent<Image>();
        Assert.Equal(1f, white.color.a);
        Assert.Single(warpb.transform.Find("particle").GetComponent<EllipsoidParticleEmitter>().particles);
        Host.Frames(30);
        Assert.Equal(0f, white.color.a);
        Assert.Empty(Host.errors);
    }

    // A key box as the level holds it: the box (layer 12) with its mesh, and the key inside.
    static GameObject KeyBox(Vector3 position)
    {
        GameObject box = Program.Object("keybox");
        box.layer = 12;
        box.transform.position = position;
        box.AddComponent<Rigidbody2D>();
        GameObject cube = Program.Object("cube", box.transform);
        cube.AddComponent<MeshFilter>().mesh = new Mesh
        {
            vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) },
            normals = new Vector3[4], uv = new Vector2[4], triangles = new[] { 0, 1, 2, 2, 1, 3 }, subMeshCount = 1,
        };
        cube.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "box" };
        GameObject key = Program.Object("key", cube.transform);
        key.AddComponent<BoxCollider2D>().isTrigger = true;
        key.AddComponent<keyreach>();
        key.AddComponent<keypickup>().type = keypickup.keytype.key1;
        box.AddComponent<explosion>();
        return box;
    }

    [Fact]
    public void A_key_box_breaks_on_the_robot_the_key_comes_to_it_and_is_picked_up()
    {
        GameObject box = null, other = null;
        Level.Open("level8", 90, 60f, s => { box = KeyBox(new Vector3(3, 0, 0)); other = KeyBox(new Vector3(-6, 0, 0)); });
        // The key is the cube's child and the cube is the box's child, hence GetChild(0) twice.
        GameObject key = box.transform.GetChild(0).GetChild(0).gameObject;
        // The collision message carries the robot. One frame later the box is destroyed, the key
        // is detached to the scene root, and an object named "Triangle 1" exists until some frame
        // within the next 100.
        box.SendMessage("OnCollisionEnter2D", new Collision2D(Level.Robot));
        Host.Frame();
        Assert.False(box);
        Assert.Null(key.transform.parent);
        Assert.NotNull(GameObject.Find("Triangle 1"));
        Vector3 before = key.transform.position;
        Host.Frame();
        // The key moves at 2 units per second, so one 1/60 s frame moves it 2/60 to the left.
        Assert.Equal(before.x - 2f / 60f, key.transform.position.x, 4);
        Host.Frames(100);
        Assert.Null(GameObject.Find("Triangle 1"));

        key.SendMessage("OnTriggerEnter2D", RobotCollider);
        Host.Frame();
        // Pickup sets keymanager.key1, shows only the first key icon, and destroys the key.
        Assert.True(Level.Manager.GetComponent<keymanager>().key1);
        Assert.True(Level.Ui.Find("keys").GetChild(0).gameObject.active);
        Assert.False(Level.Ui.Find("keys").GetChild(1).gameObject.active);
        Assert.False(key);

        // die destroys the other box and spawns "keybox(Clone)" at its start, (-6, 0), whose cube
        // still holds its key.
        other.SendMessage("die");
        Host.Frame();
        Assert.False(other);
        GameObject fresh = GameObject.Find("keybox(Clone)");
        Assert.Equal(new Vector2(-6, 0), (Vector2)fresh.transform.position);
        Assert.Equal(1, fresh.transform.GetChild(0).childCount);
    }

    [Fact]
    public void A_key_timer_takes_a_key_spends_seconds_to_run_its_target_and_gives_the_key_back()
    {
        keytimer kt = null;
        GameObject[] targets = new GameObject[3];
        Level.Open("level9", 90, 60f, s =>
        {
            // Three spine targets, each with the collider child a spine switches. Only the first
            // must run.
            for (int i = 0; i < 3; i++) targets[i] = Target<spine>("keyspine" + i, _objectstatus.type.spine);
            foreach (GameObject t in targets) Program.Object("collider", t.transform);
            GameObject g = Program.Object("keytimer");
            g.AddComponent<AudioSource>();
            Program.Object("slot", Program.Object("display", g.transform).transform).AddComponent<MeshRenderer>();
            g.transform.GetChild(0).gameObject.AddComponent<MeshRenderer>();
            Program.Object("case", g.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Key1" };
            kt = g.AddComponent<keytimer>();
            kt._object = targets;
            kt.counttext = Program.Ui<Text>("count", g.transform);
            kt.white = new Material { name = "white" }; kt.red = new Material { name = "red" };
            kt.green = new Material { name = "green" }; kt.blue = new Material { name = "blue" };
        });
        keymanager keys = Level.Manager.GetComponent<keymanager>();
        // With key1 owned, a tap of 2 before inserting the key does nothing. R inserts the key,
        // clearing key1 and turning the display red, after which 2 pays 2 seconds, taking 90 to
        // 88.
        keys.key1 = true;
        kt.SendMessage("OnTriggerEnter2D", RobotCollider);
        Game.Tap(KeyCode.Alpha2);                // no key in it yet
        Assert.Equal(90, Level.Stats.secondsleft);
        Game.Tap(KeyCode.R);
        Assert.False(keys.key1);
        Assert.Equal("red (Instance)", kt.transform.GetChild(0).GetComponent<MeshRenderer>().material.name);
        Game.Tap(KeyCode.Alpha2);
        Assert.Equal(88, Level.Stats.secondsleft);
        // Within 150 frames the first target runs while the second does not. After 70 more frames,
        // E takes the key back, restoring key1 and hiding the slot.
        Assert.True(Host.RunUntil(() => targets[0].GetComponent<spine>().doit, 150));
        Assert.False(targets[1].GetComponent<spine>().doit);
        Host.Frames(70);
        Game.Tap(KeyCode.E);
        Assert.True(keys.key1);
        Assert.False(kt.transform.GetChild(0).GetChild(0).gameObject.active);
    }

    [Fact]
    public void Pause_stops_time_and_music_and_the_settings_are_saved_on_continue()
    {
        Level.Open("level6", 90, 60f);
        AudioSource music = GameObject.Find("musicmanager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Escape pauses the game: the static ispaused flag is set, time scale goes to 0, the music
        // stops, the camera blurs and pausein plays. The statistics show the level as two digits
        // along with the required seconds and time.
        Game.Tap(KeyCode.Escape);
        Assert.True(uicontroller.ispaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        Assert.True(GameObject.Find("MainCamera").GetComponent<Blur>().enabled);
        Transform menu = Level.Ui.Find("pausemenu");
        Assert.Equal("pausein", menu.GetComponent<Animator>().state);
        Assert.Equal("Level : 06", menu.Find("statistics").Find("level").GetComponent<Text>().text);
        Assert.Equal("Rq seconds:30", menu.Find("statistics").Find("statistic1").GetComponent<Text>().text);
        Assert.Equal("Rq time:01:00", menu.Find("statistics").Find("statistic2").GetComponent<Text>().text);

        uicontroller ui = Level.Ui.GetComponent<uicontroller>();
        ui.buttonsettings();
        Transform settings = menu.Find("settings");
        // Defaults are full volume and fullscreen. After joystick button 1 resumes, the slider,
        // sync and fullscreen values are in PlayerPrefs and the music uses 0.4. Resolution entry 1
        // gives a width of 1920, and quality 1 turns antialiasing on and fog off.
        Assert.Equal(1f, settings.Find("musicvolume").GetComponent<Slider>().value);
        Assert.True(settings.Find("fullscreen").GetComponent<Toggle>().isOn);
        settings.Find("musicvolume").GetComponent<Slider>().value = 0.4f;
        settings.Find("enablesync").GetComponent<Toggle>().isOn = true;
        settings.Find("fullscreen").GetComponent<Toggle>().isOn = false;
        ui.setfullscreen();
        settings.Find("d_resolution").GetComponent<Dropdown>().value = 1;
        ui.setresolution();
        settings.Find("d_quality").GetComponent<Dropdown>().value = 1;
        ui.setquality();
        Game.Tap(KeyCode.JoystickButton1);
        Assert.False(uicontroller.ispaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("musicvolume"));
        Assert.Equal(0.4f, music.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("enablesync"));
        Assert.Equal(0, PlayerPrefs.GetInt("fullscreen"));
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.True(GameObject.Find("MainCamera").GetComponent<Antialiasing>().enabled);
        Assert.False(GameObject.Find("MainCamera").GetComponent<GlobalFog>().enabled);

        // The next-level and main-menu buttons each load their scene on the next frame.
        ui.buttonnextlevel();
        Host.Frame();
        Assert.Equal("level7", Application.loadedLevelName);
        Level.Ui.GetComponent<uicontroller>().buttonmainmenu();
        Host.Frame();
        Assert.Equal("mainmenu", Application.loadedLevelName);

        Game.Restart();                          // the player starts with the screen and quality it had
        Assert.Equal(1920, Screen.width);
        Assert.Equal(1080, Screen.height);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void The_status_shows_seconds_and_time_and_turns_red_past_the_targets()
    {
        Level.Open("level6", 90, 60f);
        Transform status = Level.Ui.Find("status");
        Host.Frame();
        // The status follows Level.Stats each frame: 59 seconds and 61 s show "59" and "01:01",
        // both red. The time bar is empty and the seconds bar is between 0.9 and 0.95 full.
        Assert.Equal("90", status.Find("seconds").GetComponent<Text>().text);
        Level.Stats.secondsleft = 59;
        Level.Stats.time = 61f;
        Host.Frame();
        Assert.Equal("59", status.Find("seconds").GetComponent<Text>().text);
        Assert.Equal("01:01", status.Find("time").GetComponent<Text>().text);
        Assert.True(Color.red == status.Find("seconds").GetComponent<Text>().color);
        Assert.True(Color.red == status.Find("time").GetComponent<Text>().color);
        Assert.Equal(0f, status.Find("timebar").GetComponent<Image>().fillAmount);
        Assert.InRange(status.Find("secondsleftbar").GetComponent<Image>().fillAmount, 0.9f, 0.95f);
    }

    [Fact]
    public void Training_gives_9001_seconds_and_noclip_saves_nothing_and_turning_it_off_reloads()
    {
        escapetrigger exit = null;
        Level.Open("level4", 90, 60f, s => { exit = Program.Object("exit").AddComponent<escapetrigger>(); exit.isexit = true; });
        trainingmode training = Level.Manager.GetComponent<trainingmode>();
        // Training sets 9001 seconds, enables noclip and relabels the button, found through a
        // fixed child path under Level.Ui.
        training.buttontraining();
        Assert.True(training.training);
        Assert.Equal(9001, Level.Stats.secondsleft);
        Assert.True(Level.Robot.GetComponent<noclip>().enabled);
        Assert.Equal("Disable Training*", Level.Ui.GetChild(3).GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text);

        // KeypadEnter toggles noclip flight: the body turns static, the collider and
        // playercontroller go off, and the Horizontal axis moves the transform to x = 1 after five
        // frames. A second tap restores the dynamic body.
        Game.Tap(KeyCode.KeypadEnter);
        Assert.Equal(RigidbodyType2D.Static, RobotBody.bodyType);
        Assert.False(RobotCollider.enabled);
        Assert.False(Level.Robot.GetComponent<playercontroller>().enabled);
        Host.SetAxis("Horizontal", 1);
        Host.Frames(5);
        Assert.Equal(1f, Level.Robot.transform.position.x, 3);
        Host.SetAxis("Horizontal", 0);
        Game.Tap(KeyCode.KeypadEnter);
        Assert.Equal(RigidbodyType2D.Dynamic, RobotBody.bodyType);
        Assert.True(Level.Robot.GetComponent<playercontroller>().enabled);

        // Reaching the exit in training shows the escaped screen with the no-save message and a
        // locked next level. The profile's entry 3, for level 4, stays not completed.
        exit.SendMessage("OnTriggerEnter2D", RobotCollider);
        Transform escaped = Level.Ui.Find("escapedui");
        Assert.True(escaped.gameObject.active);
        Assert.Equal("Training mode enabled, no data saved.", escaped.Find("tounlocknextlevel").GetComponent<Text>().text);
        Assert.False(escaped.Find("nextlevel").GetComponent<Button>().interactable);
        Assert.Empty(Host.errors);
        using (var file = System.IO.File.OpenRead(Game.folder + "/save/profile.at"))
            Assert.False(((profilemanager.profile)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(file)).completed[3]);

        // Turning training off reloads the level, so two frames later a fresh trainingmode is off
        // and seconds are back at 90.
        training.buttontraining();
        Host.Frames(2);
        Assert.Equal("level4", Application.loadedLevelName);
        Assert.False(Level.Manager.GetComponent<trainingmode>().training);
        Assert.Equal(90, Level.Stats.secondsleft);
    }

    [Fact]
    public void With_a_controller_the_hints_show_the_controller_input()
    {
        GameObject hints = null;
        Level.Open("level1", 90, 60f, s =>
        {
            // The joystick is set before tutorial is added. The pc child is then hidden, the
            // controller child shown, and the hint text gives the LT noclip hint.
            Host.SetJoysticks("pad");
            hints = Program.Object("tutorial");
            Program.Object("pc", hints.transform);
            Program.Object("controller", hints.transform).SetActive(false);
            hints.AddComponent<tutorial>();
        });
        Assert.False(hints.transform.GetChild(0).gameObject.active);
        Assert.True(hints.transform.GetChild(1).gameObject.active);
        Assert.StartsWith("*hold LT to enable noclip.", Level.Ui.GetChild(3).GetChild(2).GetChild(4).GetComponent<Text>().text);

        Host.SetAxis("camcontrol", 1);           // noclip holds while the trigger is held
        Level.Manager.GetComponent<trainingmode>().buttontraining();
        Host.Frame();
        Assert.True(Level.Robot.GetComponent<noclip>().enabledd);
        Host.SetAxis("camcontrol", 0);
        Host.Frame();
        Assert.False(Level.Robot.GetComponent<noclip>().enabledd);
    }

    [Fact]
    public void Perlin_noise_is_smooth_bounded_and_zero_on_the_lattice()
    {
        Perlin noise = new Perlin();
        float min = 0, max = 0;
        // 2000 points along a slanted line check the range and that a 0.001 step changes the value
        // by under 0.01. A spread past ±0.3 shows the output is not flat.
        for (int i = 0; i < 2000; i++)
        {
            float x = i * 0.173f, y = i * 0.071f, z = i * 0.029f;
            float v = noise.Noise(x, y, z), w = noise.Noise(x + 0.001f, y, z);
            Assert.InRange(v, -1f, 1f);
            Assert.True(System.Math.Abs(v - w) < 0.01f);
            Assert.InRange(noise.Noise(x, y), -1f, 1f);
            min = System.Math.Min(min, v); max = System.Math.Max(max, v);
        }
        Assert.True(min < -0.3f && max > 0.3f);
        // Integer points give 0 in both the three- and two-argument forms, and two separate
        // instances agree on the same point.
        Assert.Equal(0f, noise.Noise(3, 7, 11));
        Assert.Equal(0f, noise.Noise(3, 7));
        Assert.Equal(noise.Noise(0.3f, 0.6f), new Perlin().Noise(0.3f, 0.6f));

        // A 0.0001 nudge barely changes the hybrid multifractal, while x = 3.5 gives a different
        // value.
        FractalNoise fractal = new FractalNoise(1.27f, 2.04f, 8.36f);
        float a = fractal.HybridMultifractal(0.5f, 15.73f, 0.58f), b = fractal.HybridMultifractal(0.5001f, 15.73f, 0.58f);
        Assert.True(System.Math.Abs(a - b) < 0.01f);
        Assert.NotEqual(a, fractal.HybridMultifractal(3.5f, 15.73f, 0.58f));
    }

    [Fact]
    public void Lightning_and_smooth_random_move_with_time_and_idle360_turns_unless_paused()
    {
        LightningBolt bolt = null;
        idle360 spinner = null;
        Level.Open("level2", 90, 60f, s =>
        {
            GameObject g = Program.Object("bolt");
            g.AddComponent<EllipsoidParticleEmitter>();
            bolt = g.AddComponent<LightningBolt>();
            bolt.zigs = 10;
            bolt.target = Program.Object("bolttarget").transform;
            bolt.target.position = new Vector3(10, 0, 0);
            spinner = Program.Object("spinner").AddComponent<idle360>();
            spinner.angle = idle360.angl.Z;
        });
        Host.Frame();
        // With 10 zigs the emitter holds 10 particles, the first at the origin. Particle i sits at
        // x ≈ i, checked to 0 decimals, with y inside ±i/10, and at least one particle is off the
        // axis.
        Particle[] p = bolt.GetComponent<EllipsoidParticleEmitter>().particles;
        Assert.Equal(10, p.Length);
        Assert.Equal(Vector2.zero, (Vector2)p[0].position);
        for (int i = 1; i < 10; i++)
        {
            Assert.Equal(i, p[i].position.x, 0);
            Assert.InRange(p[i].position.y, -i / 10f, i / 10f);
        }
        Assert.Contains(p, q => q.position.y != 0);

        // SmoothRandom changes by under 0.05 between frames, and Get(3) stays within ±10.
        Vector3 first = SmoothRandom.GetVector3(3);
        Host.Frame();
        Vector3 next = SmoothRandom.GetVector3(3);
        Assert.True(System.Math.Abs(first.x - next.x) < 0.05f);
        Assert.InRange(SmoothRandom.Get(3), -10f, 10f);

        // The spinner turns 8 degrees about Z over two frames, 4 per frame, and does not turn at
        // all while Escape has the game paused.
        float z = spinner.transform.localEulerAngles.z;
        Host.Frames(2);
        Assert.Equal(z + 8f, spinner.transform.localEulerAngles.z);
        Game.Tap(KeyCode.Escape);
        Host.Frames(2);
        Assert.Equal(z + 8f, spinner.transform.localEulerAngles.z);
    }
}
