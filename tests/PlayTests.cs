using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayTests
{
    static Collider2D RobotCollider { get { return Level.Robot.GetComponent<PolygonCollider2D>(); } }
    static Rigidbody2D RobotBody { get { return Level.Robot.GetComponent<Rigidbody2D>(); } }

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
        Assert.Equal(-1000f, wheel.motor.motorSpeed);
        Host.SetAxis("move", -1);
        Host.Frame();
        Assert.Equal(1000f, wheel.motor.motorSpeed);
        Assert.Equal("turnleft", Level.Robot.transform.Find("bodyturner").GetComponent<Animator>().state);

        Host.SetAxis("move", 0);
        RobotBody.velocity = new Vector2(2, 0);
        Host.Frame();
        Assert.False(wheel.useMotor);
        Assert.Equal(1.8f, RobotBody.velocity.x, 4);

        Host.Press(KeyCode.Space);
        Host.Frame();
        Assert.Equal(6.5f, RobotBody.velocity.y);
        ground.SetActive(false);                 // in the air: held 0.2 s, the longer jump
        Host.Frames(14);
        Assert.Equal(14f, RobotBody.velocity.y);
        Assert.True(Level.Robot.transform.Find("l_afterburner").GetComponent<ParticleSystem>().enableEmission);
        Host.Release(KeyCode.Space);
        Host.Frames(20);
        RobotBody.velocity = Vector2.zero;
        Game.Tap(KeyCode.W);
        Assert.Equal(0f, RobotBody.velocity.y);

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
        Host.Frames(60 * 30 + 5);
        Assert.Equal("idle1", Level.Robot.transform.Find("body").GetComponent<Animator>().state);
        Host.Press(KeyCode.Tab);
        Host.Frames(2);
        Assert.Equal(-6f, GameObject.Find("campivot").transform.position.z);
        Host.Release(KeyCode.Tab);
        Host.Frames(2);
        Assert.Equal(-2f, GameObject.Find("campivot").transform.position.z);
    }

    static GameObject Target<T>(string name, _objectstatus.type type) where T : Component
    {
        GameObject g = Program.Object(name);
        g.AddComponent<Animator>();
        g.AddComponent<T>();
        g.AddComponent<_objectstatus>().Type = type;
        return g;
    }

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
        t.SendMessage("OnTriggerEnter2D", RobotCollider);
        Game.Tap(KeyCode.Alpha3);
        Host.Frame();
        Assert.Equal(87, Level.Stats.secondsleft);
        Assert.Equal("3", t.counttext.text);
        Assert.Equal("3", Level.Robot.GetComponent<animationcontroller>().secpointertext.text);
        Game.Tap(KeyCode.Alpha1);                // one at a time
        Assert.Equal(87, Level.Stats.secondsleft);

        Assert.True(Host.RunUntil(() => gate.GetComponent<gate>().doit, 200));
        Assert.Equal("gateopen", gate.GetComponent<Animator>().state);
        Host.Frame();
        Assert.True(gate.GetComponent<_objectstatus>().isbusy);
        Assert.Equal("0", t.counttext.text);
        Assert.True(Host.RunUntil(() => gate.GetComponent<Animator>().state == "gateclose", 80));
        Host.Frame();
        Assert.Equal("-", t.counttext.text);
        int spent;
        Steamworks.SteamUserStats.GetStat("secondsspend", out spent);
        Assert.Equal(3, spent);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void A_timer_tints_the_robot_and_warns_when_seconds_are_short()
    {
        timer t = null;
        Level.Open("level6", 90, 60f, s => t = Timer(Target<gate>("gate", _objectstatus.type.gate), "3-Blue"));
        t.SendMessage("OnTriggerEnter2D", RobotCollider);
        Game.Tap(KeyCode.Keypad2);
        Host.Frames(60);
        Material paint = Level.Robot.GetComponent<abpcolor>().mat;
        Assert.True(paint.color.b > 0.9f && paint.color.r < 0.2f);
        Host.Frames(240);
        Assert.True(paint.color.r > 0.9f);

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
            m.step = new[] { Vector2.zero, new Vector2(2, 0) };
            m.stepspeed = new[] { 1f, 1f };
            warpa = Piece("warpa", "particle", "Spotlight", "warpposition");
            warpb = Piece("warpb", "particle", "Spotlight", "warpposition");
            warpb.transform.Find("warpposition").position = new Vector3(30, 4, 0);
            foreach (GameObject w in new[] { warpa, warpb }) w.transform.Find("particle").gameObject.AddComponent<EllipsoidParticleEmitter>();
            warpa.AddComponent<warp>().warptarget = warpb;
            warpb.AddComponent<warp>().warptarget = warpa;
        });

        spine.SendMessage("run");
        Assert.False(spine.transform.Find("collider").gameObject.active);
        Assert.Equal("spineoff", spine.GetComponent<Animator>().state);

        boost.SendMessage("run");
        Assert.Equal("on (Instance)", boost.transform.Find("back").GetComponent<MeshRenderer>().materials[2].name);
        boost.SendMessage("OnTriggerStay2D", RobotCollider);
        lift.SendMessage("run");
        lift.SendMessage("OnTriggerStay2D", RobotCollider);
        RobotBody.velocity = Vector2.zero;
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
}
