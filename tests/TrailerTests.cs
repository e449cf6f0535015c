using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class TrailerTests
{
    /// <summary>
    /// Reassigned whenever the target scene is built, reloads included, so tests copy it first to
    /// check that the old camera was destroyed.
    /// </summary>
    static GameObject camera;

    // The trailer scenes: "MainCamera" (with perstoort in cinematic2) and the trailer script.
    static void Open<T>(string scene) where T : MonoBehaviour
    {
        Game.Fresh();
        Program.Start();
        // Every scene gets the normal build, and only the target scene gets the trailer objects.
        Host.sceneBuilder = s =>
        {
            Program.Build(s);
            if (s != scene) return;
            camera = Program.MainCamera().gameObject;
            if (s == "cinematic2") camera.AddComponent<perstoort>();
            T trailer = Program.Object("trailer").AddComponent<T>();
            // traileroutro moves the camera it is given through cam.
            if (trailer is traileroutro) (trailer as traileroutro).cam = camera;
        };
        Application.LoadLevel(scene);
        Host.Frame();
    }

    [Fact]
    public void Cinematic2_starts_frozen_and_P_starts_it_with_an_orthographic_camera()
    {
        Open<trailerle>("cinematic2");
        // The trailer pauses the scene on load by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        Game.Tap(KeyCode.P);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(camera.GetComponent<perstoort>().ChangeProjection);
        Assert.True(camera.GetComponent<Camera>().orthographic);
        GameObject before = camera;
        Game.Tap(KeyCode.R);
        Assert.Equal("cinematic2", Application.loadedLevelName);
        // A destroyed Unity object compares as false, so this shows R rebuilt the scene with a new
        // camera.
        Assert.False(before);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void The_outro_starts_frozen_and_P_drops_the_camera_in_about_3_seconds()
    {
        Open<traileroutro>("blevel");
        Assert.Equal(0f, Time.timeScale);
        Game.Tap(KeyCode.P);
        Assert.Equal(1f, Time.timeScale);
        // After 89 frames the camera is between heights 5 and 5.5; after 184 frames in all it has
        // stopped at (4, 1.5, -9).
        Host.Frames(89);
        Assert.InRange(camera.transform.position.y, 5f, 5.5f);
        Host.Frames(95);
        Assert.Equal(new Vector3(4, 1.5f, -9), camera.transform.position);
        Game.Tap(KeyCode.R);
        Assert.Equal("blevel", Application.loadedLevelName);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void From_the_main_menu_R_opens_the_trailer_scenes_and_the_intro_reloads_on_P()
    {
        Game.Fresh();
        Program.Start();
        // Host.Build adds the trailer component to the open main menu, where R starts the matching
        // trailer scene.
        Host.Build(() => { Program.Object("le").AddComponent<trailerle>(); });
        Game.Tap(KeyCode.R);
        Assert.Equal("cinematic2", Application.loadedLevelName);

        Game.Fresh();
        Program.Start();
        Host.Build(() => { Program.Object("outro").AddComponent<traileroutro>(); });
        Game.Tap(KeyCode.R);
        Assert.Equal("blevel", Application.loadedLevelName);

        Open<trailerintro>("level1");
        GameObject before = camera;
        Game.Tap(KeyCode.P);
        Assert.Equal("level1", Application.loadedLevelName);
        Assert.False(before);
    }

    [Fact]
    public void The_shader_presets_step_on_I_and_O_rewinds_to_the_standard_shader_without_sync()
    {
        ShaderTests.OpenLab();
        ShaderTests.Control<Toggle>("bloom", "enabled").isOn = true;
        InputField intensity = ShaderTests.Control<InputField>("bloom", "intensity");
        intensity.text = "3.5";
        Host.Frame();
        ShaderTests.SaveShader("video1", false);
        intensity.text = "6";
        Host.Frame();
        ShaderTests.SaveShader("ice", false);
        intensity.text = "1";
        Host.Frame();
        Host.Build(() => Program.Object("presets").AddComponent<trailerse>());
        shaderlab lab = ShaderTests.Lab.GetComponent<shaderlab>();
        Bloom bloom = GameObject.Find("MainCamera").GetComponent<Bloom>();
        Game.Tap(KeyCode.I);
        Assert.Equal("video1", lab.currentshader);
        Assert.Equal(3.5f, bloom.bloomIntensity);
        // Taps two to six step through the presets, and the sixth tap lands on ice.
        for (int i = 2; i <= 6; i++) Game.Tap(KeyCode.I);
        Assert.Equal("ice", lab.currentshader);
        Assert.Equal(6f, bloom.bloomIntensity);
        // The seventh tap goes back to Standard Shader and turns music sync on.
        Game.Tap(KeyCode.I);
        Assert.Equal("Standard Shader", lab.currentshader);
        Assert.Equal(1, GameObject.Find("musicmanager").GetComponent<musicsync>().enablesync);
        Assert.True(GameObject.Find("MainCamera").GetComponent<Bloom>().enabled);

        Game.Tap(KeyCode.I);
        Game.Tap(KeyCode.O);
        Assert.False(ShaderTests.Lab.GetChild(0).gameObject.active);
        Assert.Equal(0, GameObject.Find("musicmanager").GetComponent<musicsync>().enablesync);
        Game.Tap(KeyCode.I);
        Assert.Equal("video1", lab.currentshader);
    }

    [Fact]
    public void A_run_message_goes_on_to_both_platforms()
    {
        Game.Fresh();
        Program.Start();
        trailermultiplatform relay = null;
        Host.Build(() =>
        {
            relay = Program.Object("relay").AddComponent<trailermultiplatform>();
            relay.plat1 = Program.Object("plat1");
            relay.plat2 = Program.Object("plat2");
            // Each platform gets a two-step path of zero vectors.
            foreach (GameObject p in new[] { relay.plat1, relay.plat2 }) p.AddComponent<movingplatform>().step = new[] { Vector2.zero, Vector2.zero };
        });
        // A run message sent to the relay sets doit on both platforms.
        relay.gameObject.SendMessage("run");
        Assert.True(relay.plat1.GetComponent<movingplatform>().doit);
        Assert.True(relay.plat2.GetComponent<movingplatform>().doit);
    }
}
