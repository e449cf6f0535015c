/*
 * Drives the shader lab and its custom shaders through the game's test host. Build adds the lab's
 * UI on top of the normal level build: one panel per entry in panels, the save dialog and the
 * workshop status objects, all wired into sltabcontroller before shaderlab is added. OpenLab
 * installs Build as the scene builder and loads the lab, and SaveShader fills and submits the save
 * dialog. Lab and Control find controls by name, so tests can set them and read the camera's image
 * effects after a frame. Later tests, and TrailerTests, reuse the saved shader files in other
 * scenes.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class ShaderTests
{
    // The shader lab's panels: each effect's "enabled" toggle and its controls, by kind.
    static readonly string[][] panels =
    {
        new[] { "bloom", "s:threshold", "s:bluriterations", "s:sampledistance", "i:intensity" },
        new[] { "vignette", "s:vignetting", "s:blurredcorners", "s:blurdistance", "i:chromaticaberration" },
        new[] { "blur", "s:iterations", "s:blurspread" },
        new[] { "edgedetection", "d:mode", "i:depthsensitivity", "i:normalssensitivity", "i:sampledistance", "i:edgeexponent", "i:luminancethreshold", "s:edgesonly", "s:colorr", "s:colorg", "s:colorb" },
        new[] { "colorcorrection", "s:saturation" },
        new[] { "motionblur", "s:bluramount", "t:extrablur" },
        new[] { "fisheye", "s:strengthx", "s:strengthy" },
        new[] { "vortex", "i:angle", "i:centerx", "i:centery", "i:radiusx", "i:radiusy" },
        new[] { "contraststretch", "s:adapdationspeed", "s:limitminimum", "s:limitmaximum" },
        new[] { "contrastenhance", "s:intensity", "s:threshold", "s:blurspread" },
        new[] { "depthoffield", "s:focaldistance", "s:focalsize", "i:blurspread", "i:smoothness" },
        new[] { "noiseandstracthes", "t:monochrome", "s:grainintensitymin", "s:grainintensitymax", "s:grainsize", "s:stratchintensitymin", "s:stratchintensitymax", "s:stratchjitter", "s:stratchfps" },
        new[] { "camera", "t:orthographic", "s:fovorsize", "s:posx", "s:posy", "s:posz", "s:rotx", "s:roty", "s:rotz" },
    };

    /// <summary>
    /// Runs for every scene load once installed as Host.sceneBuilder; only the shaderlab scene gets
    /// the extra objects, so loading a level with this builder still produces a plain level.
    /// </summary>
    static void Build(string scene)
    {
        Level.Build(scene);
        if (scene != "shaderlab") return;
        Program.Object("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        // The camera hangs under camerapivot, which is why the tests check its localPosition
        // rather than its world position.
        Program.MainCamera().transform.SetParent(Program.Object("camerapivot").transform);
        GameObject manager = Program.Object("Manager");
        sltabcontroller tabs = manager.AddComponent<sltabcontroller>();
        foreach (string[] panel in panels)
        {
            // Each panel is a child of Manager named after its first entry, so Control("bloom",
            // ...) finds it. Panel order decides child order, which makes bloom child 0.
            Transform p = Program.Object(panel[0], manager.transform).transform;
            Program.Ui<Toggle>("enabled", p);
            foreach (string control in panel.Skip(1))
            {
                // Strips the one-letter kind and its colon, so "s:threshold" gives a slider named
                // threshold.
                string name = control.Substring(2);
                // s makes a slider, i an input field starting at "0" and t a toggle; any other
                // kind, here only d:mode, makes a dropdown with two options.
                if (control[0] == 's') Program.Ui<Slider>(name, p);
                else if (control[0] == 'i') Program.Ui<InputField>(name, p).text = "0";
                else if (control[0] == 't') Program.Ui<Toggle>(name, p);
                else Program.Ui<Dropdown>(name, p).AddOptions(new System.Collections.Generic.List<string> { "Triangle Depth Normals", "Sobel Depth" });
            }
            // Each panel goes to sltabcontroller through the public field with the same name. The
            // noise panel is the exception: its field is noiseandstracth. A name with no matching
            // field makes GetField return null, and then SetValue throws.
            typeof(sltabcontroller).GetField(panel[0] == "noiseandstracthes" ? "noiseandstracth" : panel[0]).SetValue(tabs, p.gameObject);
        }
        GameObject saveui = Program.Object("saveui", manager.transform);
        Transform dialog = Program.Object("dialog", saveui.transform).transform;
        // saveui's only child is dialog, which SaveShader reaches with GetChild(0).
        Program.Ui<InputField>("title", dialog); Program.Ui<InputField>("description", dialog); Program.Ui<Toggle>("sendtoworkshop", dialog);
        tabs.saveui = saveui;
        tabs.workshopuploadinggui = Program.Object("uploading", manager.transform);
        tabs.workshopokgui = Program.Object("ok", manager.transform);
        tabs.workshopfailedfui = Program.Object("failed", manager.transform);
        Program.Ui<Text>("Text", tabs.workshopfailedfui.transform);
        tabs.shadersavedui = Program.Object("shadersaved", manager.transform);
        // The save dialog and all four status objects start hidden, so each test can assert the
        // one the lab shows.
        foreach (GameObject g in new[] { saveui, tabs.workshopuploadinggui, tabs.workshopokgui, tabs.workshopfailedfui, tabs.shadersavedui }) g.SetActive(false);
        manager.AddComponent<SteamStatsAndAchievements>();
        // shaderlab is added last, once every sltabcontroller field above has been assigned.
        manager.AddComponent<shaderlab>();
    }

    /// <summary>
    /// Looked up on every use, so after a scene reload it returns the new scene's Manager.
    /// </summary>
    internal static Transform Lab { get { return GameObject.Find("Manager").transform; } }
    internal static T Control<T>(string panel, string name) where T : Component { return Lab.Find(panel).Find(name).GetComponent<T>(); }
    static GameObject Camera { get { return GameObject.Find("MainCamera"); } }

    /// <summary>
    /// The builder must be installed before LoadLevel so the shaderlab scene gets its UI; two
    /// frames then run before any control is touched.
    /// </summary>
    internal static void OpenLab()
    {
        Game.Fresh();
        Program.Start();
        Host.sceneBuilder = Build;
        Application.LoadLevel("shaderlab");
        Host.Frames(2);
    }

    /// <summary>
    /// Opens the dialog through button_saveui before filling its fields, because saveshader reads
    /// the title, description and workshop toggle from it. The description is always "a glow".
    /// </summary>
    internal static void SaveShader(string title, bool workshop)
    {
        Lab.GetComponent<sltabcontroller>().button_saveui();
        Transform dialog = Lab.Find("saveui").GetChild(0);
        dialog.Find("title").GetComponent<InputField>().text = title;
        dialog.Find("description").GetComponent<InputField>().text = "a glow";
        dialog.Find("sendtoworkshop").GetComponent<Toggle>().isOn = workshop;
        Lab.GetComponent<shaderlab>().saveshader();
    }

    [Fact]
    public void The_lab_applies_its_controls_to_the_camera_every_frame_and_saves_the_shader()
    {
        OpenLab();
        Control<Toggle>("bloom", "enabled").isOn = true;
        Control<Slider>("bloom", "threshold").value = 0.5f;
        Control<InputField>("bloom", "intensity").text = "2.5";
        Control<Toggle>("camera", "enabled").isOn = true;
        Control<Toggle>("camera", "orthographic").isOn = true;
        Control<Slider>("camera", "fovorsize").value = 7f;
        Control<Slider>("camera", "posx").value = 2f;
        // One frame copies the panel values onto the camera's effects and onto the camera itself.
        Host.Frame();
        Bloom bloom = Camera.GetComponent<Bloom>();
        Assert.True(bloom.enabled);
        Assert.Equal(2.5f, bloom.bloomIntensity);
        Assert.Equal(2f, bloom.bloomThreshold);
        // Panels left untouched leave their effect disabled.
        Assert.False(Camera.GetComponent<VignetteAndChromaticAberration>().enabled);
        Assert.True(Camera.GetComponent<Camera>().orthographic);
        Assert.Equal(7f, Camera.GetComponent<Camera>().orthographicSize);
        Assert.Equal(2f, Camera.transform.localPosition.x);
        // Changing the field after the first frame shows the value is read again on each frame,
        // not only once.
        Control<InputField>("bloom", "intensity").text = "4";
        Host.Frame();
        Assert.Equal(4f, bloom.bloomIntensity);
        // An empty intensity field must not stop the frame: the posx change below still reaches
        // the camera, and no error is logged by the end.
        Control<InputField>("bloom", "intensity").text = "";   // cleared to type anew
        Control<Slider>("camera", "posx").value = 3f;
        Host.Frame();
        Assert.Equal(3f, Camera.transform.localPosition.x);

        sltabcontroller tabs = Lab.GetComponent<sltabcontroller>();
        // Switching tabs shows the chosen panel and hides the others.
        tabs.tab_vortex();
        Assert.True(tabs.vortex.active);
        Assert.False(tabs.bloom.active);
        tabs.button_saveui();
        // Escape closes the open save dialog.
        Game.Tap(KeyCode.Escape);
        Assert.False(tabs.saveui.active);

        SaveShader("glow", false);
        Assert.True(tabs.shadersavedui.active);
        Assert.False(tabs.saveui.active);
        // A save writes customshaders/<title>/<title>.atcs under the game folder and swaps the
        // dialog for the saved notice.
        Assert.True(File.Exists(Game.folder + "/customshaders/glow/glow.atcs"));
        tabs.buttonok();
        Assert.False(tabs.shadersavedui.active);
        // The main menu button loads the mainmenu scene on the next frame.
        tabs.button_mainmenu();
        Host.Frame();
        Assert.Equal("mainmenu", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Uploading_takes_a_screenshot_and_submits_the_shader_folder_or_shows_the_failure()
    {
        OpenLab();
        sltabcontroller tabs = Lab.GetComponent<sltabcontroller>();
        // With the workshop toggle on, saving also starts an upload.
        SaveShader("glow", true);
        // The screenshot is written to the temp folder as <title>.jpeg; FF D8 is the JPEG
        // start-of-image marker.
        byte[] jpeg = File.ReadAllBytes(Path.GetTempPath() + "glow.jpeg");
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg.Take(2));
        // The camera renders once for the screenshot, and its target texture is back to null
        // afterwards.
        Assert.Equal(1, Camera.GetComponent<Camera>().renders);
        Assert.Null(Camera.GetComponent<Camera>().targetTexture);
        // Two frames let the upload finish, and the log captures the overlay call.
        string log = Game.Log(() => Host.Frames(2));
        Assert.True(tabs.workshopokgui.active);
        Assert.False(tabs.workshopuploadinggui.active);
        Assert.Contains("Steam overlay: http://steamcommunity.com/sharedfiles/filedetails/?id=1&searchtext=", log);
        // The Steam client keeps item 1 as a folder holding the shader file, next to a .txt with
        // its metadata.
        string item = Steamworks.SteamClient.folder + "/workshop/1";
        Assert.True(File.Exists(item + "/glow.atcs"));
        Assert.Contains("tags=Shader", File.ReadAllText(item + ".txt"));
        Assert.Contains("description=a glow", File.ReadAllText(item + ".txt"));

        // Deleting the saved folder before the upload frames run makes the upload fail, and the
        // failure text names the file-not-found result.
        SaveShader("gone", true);
        Directory.Delete(Game.folder + "/customshaders/gone", true);
        Host.Frames(2);
        Assert.True(tabs.workshopfailedfui.active);
        Assert.Equal("Content upload failed (k_EResultFileNotFound)", tabs.workshopfailedfui.transform.Find("Text").GetComponent<Text>().text);
    }

    /// <summary>
    /// Returns the level's getandloadshader, with its d_shaders field set to the dropdown that
    /// WithDropdown supplies for d_selectshader.
    /// </summary>
    static getandloadshader Picker() { return Game.WithDropdown<getandloadshader>("d_selectshader", (g, d) => g.d_shaders = d); }

    [Fact]
    public void A_custom_shader_picked_in_a_level_is_applied_kept_and_loaded_in_later_levels()
    {
        OpenLab();
        Control<Toggle>("bloom", "enabled").isOn = true;
        Control<InputField>("bloom", "intensity").text = "3.5";
        Control<Toggle>("vortex", "enabled").isOn = true;
        Control<InputField>("vortex", "angle").text = "30";
        Host.Frame();
        // The saved shader holds bloom intensity 3.5 and vortex angle 30.
        SaveShader("glow", false);

        // Build only calls Level.Build for scenes other than shaderlab, so level3 is a plain
        // level.
        Host.sceneBuilder = Build;
        Application.LoadLevel("level3");
        Host.Frames(2);
        getandloadshader picker = Picker();
        // The picker lists Standard Shader first, then each saved shader.
        Assert.Equal(new[] { "Standard Shader", "glow" }, picker.d_shaders.options.Select(o => o.text));
        picker.d_shaders.value = 1;
        picker.loadshader();
        Assert.Equal(3.5f, Camera.GetComponent<Bloom>().bloomIntensity);
        Assert.True(Camera.GetComponent<Vortex>().enabled);
        Assert.Equal(30f, Camera.GetComponent<Vortex>().angle);
        // Loading stores the choice in PlayerPrefs under cshader and grants the custom-shader
        // achievement.
        Assert.Equal("glow", PlayerPrefs.GetString("cshader"));
        Assert.Contains("ACH_USE_A_CUSTOM_SHADER", Game.Achievements());

        // The next level reads cshader and applies glow again without using the picker.
        Application.LoadLevel("level4");
        Host.Frame();
        Assert.Equal("glow", Level.Manager.GetComponent<shaderlab>().currentshader);
        Assert.Equal(3.5f, Camera.GetComponent<Bloom>().bloomIntensity);

        OpenLab();
        // Picking index 0 afterwards must reset cshader to Standard Shader even though glow was
        // stored.
        PlayerPrefs.SetString("cshader", "glow");
        picker = Picker();
        picker.d_shaders.value = 0;
        picker.loadshader();
        Assert.Equal("Standard Shader", PlayerPrefs.GetString("cshader"));
        // With Standard Shader, bloom stays enabled and blur is disabled.
        Assert.True(Camera.GetComponent<Bloom>().enabled);
        Assert.False(Camera.GetComponent<Blur>().enabled);
    }

    [Fact]
    public void Shader_quality_follows_the_quality_level_and_only_the_shader_type_is_read_back()
    {
        OpenLab();
        shaderlab lab = Lab.GetComponent<shaderlab>();
        // Quality levels 0, 2 and 4 each switch a different set of camera effects on and off.
        lab.setshaderquality(0);
        Assert.False(Camera.GetComponent<Antialiasing>().enabled);
        lab.setshaderquality(2);
        Assert.True(Camera.GetComponent<GlobalFog>().enabled);
        Assert.True(Camera.GetComponent<NoiseAndGrain>().enabled);
        Assert.False(Camera.GetComponent<ScreenSpaceAmbientOcclusion>().enabled);
        lab.setshaderquality(4);
        Assert.True(Camera.GetComponent<ScreenSpaceAmbientObscurance>().enabled);

        string path = Game.folder + "/customshaders/bad/bad.atcs";
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // A file that deserializes to a list of strings rather than a saved shader makes
        // loadshader throw, and currentshader stays Standard Shader.
        using (var file = File.Create(path)) new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(file, new System.Collections.Generic.List<string> { "x" });
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => lab.loadshader("bad", path));
        Assert.Equal("Standard Shader", lab.currentshader);
        // A path with no file does not throw, and the given name still becomes currentshader.
        lab.loadshader("missing", path + ".none");
        Assert.Equal("missing", lab.currentshader);
    }
}
