// The start. Unity is the host that loads the game's scripts; here this program plays its part: it
// sets the build list, builds the objects that the first scenes' scripts look up by name (as the
// scene files hold them), and runs frames until the main menu is up.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Program
{
    // Entry N is level N, as musicsync (track N for build index N) and loadlevel expect; entry 0 is
    // the main menu. The other scenes follow.
    public static readonly string[] buildlist = BuildList();

    static string[] BuildList()
    {
        var list = new System.Collections.Generic.List<string> { "mainmenu" };
        for (int i = 1; i <= 30; i++) list.Add("level" + i);
        list.AddRange(new[] { "loader", "leveleditor", "customlevel", "shaderlab", "level30.2", "level30.3", "cinematic2", "blevel" });
        return list.ToArray();
    }

    public static void Main()
    {
        Start();
        GameObject manager = GameObject.Find("Manager");
        for (int i = 0; i < 30; i++)
            Console.WriteLine("level " + (i + 1) + ": " + (manager.transform.GetChild(i).GetComponent<Button>().interactable ? "open" : "locked"));
        Console.WriteLine(manager.transform.FindChild("tounlock").GetComponent<Text>().text);
    }

    /// <summary>Starts the game in the loader scene and runs frames until the main menu is up.</summary>
    public static void Start()
    {
        Host.scenes = buildlist;
        Host.sceneBuilder = Build;
        Host.LoadScene(Array.IndexOf(buildlist, "loader"));
        bool up = Host.RunUntil(() => Application.loadedLevelName == "mainmenu", 600, 1f / 60f);
        Host.Frames(2);
        if (!up) throw new InvalidOperationException("the main menu did not come up");
        Console.WriteLine("main menu is up");
    }

    public static void Build(string scene)
    {
        if (scene == "loader") Loader();
        else if (scene == "mainmenu") MainMenu();
    }

    public static GameObject Object(string name, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        if (parent == null) return g;
        g.transform.SetParent(parent);
        g.transform.localPosition = Vector3.zero;
        return g;
    }

    public static T Ui<T>(string name, Transform parent) where T : Component
    {
        GameObject g = Object(name, parent);
        g.AddComponent<RectTransform>();
        return g.AddComponent<T>();
    }

    // firstrun, and mmloader with the "AT-38" Animator and the whiteout Image. The Animator's state
    // machine is an asset: AnimateLoader plays its part.
    static void Loader()
    {
        Object("firstrun").AddComponent<firstrun>();
        Object("AT-38").AddComponent<Animator>();
        mmloader loader = Object("loader").AddComponent<mmloader>();
        loader.whiteout = Ui<Image>("whiteout", null);
        loader.whiteout.color = new Color(1, 1, 1, 0);
        Object("animator").AddComponent<loaderanimation>();
    }

    // The main menu: SteamManager, "Manager" with the progress and loading scripts and the 30 level
    // buttons, "musicmanager" and "MainCamera".
    static void MainMenu()
    {
        Object("SteamManager").AddComponent<SteamManager>();
        GameObject manager = Object("Manager");
        for (int i = 1; i <= 30; i++) Ui<Button>("level" + i, manager.transform).interactable = false;
        Ui<Text>("tounlock", manager.transform);
        manager.AddComponent<profilemanager>();
        manager.AddComponent<levelcontroller>();
        manager.AddComponent<SteamStatsAndAchievements>();
        fadein fade = manager.AddComponent<fadein>();
        fade.whiteout = Ui<Image>("whiteout", manager.transform);
        fade.whiteoutobject = fade.whiteout.gameObject;
        loadlevel load = manager.AddComponent<loadlevel>();
        load.leveltext = Ui<Text>("leveltext", manager.transform);
        load.loadingImage = Object("loading", manager.transform);
        load.loadingImage.SetActive(false);
        load.loadingBar = Ui<Image>("loadingbar", load.loadingImage.transform);

        GameObject music = Object("musicmanager");
        music.AddComponent<AudioSource>();
        musicsync sync = music.AddComponent<musicsync>();
        sync.prof = Clip("prof"); sync.blip = Clip("blip"); sync.thelift = Clip("thelift"); sync.crunk = Clip("crunk");
        sync.cyborg = Clip("cyborg"); sync.overw = Clip("overw"); sync.rhino = Clip("rhino"); sync.exit = Clip("exit");
        sync.bitq = Clip("bitq"); sync.reform = Clip("reform"); sync.march = Clip("march");

        MainCamera();
    }

    /// <summary>"MainCamera" with the Camera and the image effects that the scripts set.</summary>
    public static Camera MainCamera()
    {
        GameObject camera = Object("MainCamera");
        camera.AddComponent<Antialiasing>(); camera.AddComponent<GlobalFog>(); camera.AddComponent<NoiseAndGrain>();
        camera.AddComponent<ScreenSpaceAmbientOcclusion>(); camera.AddComponent<ScreenSpaceAmbientObscurance>();
        camera.AddComponent<Bloom>(); camera.AddComponent<VignetteAndChromaticAberration>(); camera.AddComponent<Blur>();
        camera.AddComponent<EdgeDetection>(); camera.AddComponent<ColorCorrectionCurves>(); camera.AddComponent<MotionBlur>();
        camera.AddComponent<Fisheye>(); camera.AddComponent<Vortex>(); camera.AddComponent<ContrastStretch>();
        camera.AddComponent<ContrastEnhance>(); camera.AddComponent<DepthOfFieldDeprecated>(); camera.AddComponent<NoiseAndScratches>();
        return camera.AddComponent<Camera>();
    }

    // Soundtrack clips are assets: blank placeholders named after them.
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    // Plays the AT-38 animation asset's part: loadersceneatdown goes on to loaderscenereadytoload.
    class loaderanimation : MonoBehaviour
    {
        float played;

        void Update()
        {
            Animator at38 = GameObject.Find("AT-38").GetComponent<Animator>();
            if (!at38.GetCurrentAnimatorStateInfo(0).IsName("loadersceneatdown")) return;
            played += Time.deltaTime;
            if (played >= 0.5f) at38.Play("loaderscenereadytoload");
        }
    }
}
