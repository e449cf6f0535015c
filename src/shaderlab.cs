/*
 * Drives the camera image effects on the main camera. In the editor scene it reads every UI
 * toggle, slider, text field and dropdown each frame, scales and parses them into private fields,
 * and writes them onto the effect components. In other scenes it restores the last chosen preset
 * from a binary file when it wakes. saveshader copies those private fields into a serializable
 * record under the documents folder, and loadshader reads one back through a binder that resolves
 * only that record type. Publishing to the Workshop runs as a chain of asynchronous Steam call
 * results: create the item, fill an update handle, submit it. Awake must locate the camera and its
 * components before any other method runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Steamworks;

/// <summary>
/// One component owns the effect settings, their UI bindings, preset files and Workshop upload, so
/// every method here shares the same cached camera, components and value fields.
/// </summary>
public class shaderlab : MonoBehaviour {
    /// <summary>
    /// Camera found by the object name "MainCamera" in Awake. Every effect component and every
    /// camera-tab setting is read from or written to this one camera.
    /// </summary>
    private Camera mcam;

    /// <summary>
    /// Per-effect on/off toggles, bound only when the loaded scene is "shaderlab". In any other
    /// scene they stay null, so calculateandapply and resetcamera depend on running in that scene.
    /// </summary>
    private Toggle t_bloom;
    private Toggle t_vignette;
    private Toggle t_blur;
    private Toggle t_edgedetection;
    private Toggle t_colorcorrection;
    private Toggle t_motionblur;
    private Toggle t_fisheye;
    private Toggle t_vortex;
    private Toggle t_contraststretch;
    private Toggle t_contrastenhance;
    private Toggle t_depthoffield;
    private Toggle t_noiseandstratches;
    private Toggle t_camera;


    /// <summary>
    /// Raw slider controls. Several are rescaled in calculateandapply before use (bloom, blur
    /// iterations, saturation), so the slider range is not the effect's range.
    /// </summary>
    private Slider s_bloom_threshold;
    private Slider s_bloom_bluriterations;
    private Slider s_bloom_sampledistance;
    private Slider s_vignette_vignetting;
    private Slider s_vignette_blurredcorners;
    private Slider s_vignette_blurdistance;
    private Slider s_blur_iterations;
    private Slider s_blur_blurspread;
    private Slider s_colorcorrection_saturation;
    private Slider s_edgedetection_edgesonly;
    private Slider s_edgedetection_colorr;
    private Slider s_edgedetection_colorg;
    private Slider s_edgedetection_colorb;
    private Slider s_motionblur_bluramount;
    private Slider s_fisheye_strengthx;
    private Slider s_fisheye_strengthy;
    private Slider s_contraststretch_adapdationspeed;
    private Slider s_contraststretch_limitminimum;
    private Slider s_contraststretch_limitmaximum;
    private Slider s_contrastenhance_intensity;
    private Slider s_contrastenhance_threshold;
    private Slider s_contrastenhance_blurspread;
    private Slider s_depthoffield_focaldistance;
    private Slider s_depthoffield_focalsize;
    private Slider s_noiseandstracthes_grainintensitymin;
    private Slider s_noiseandstracthes_grainintensitymax;
    private Slider s_noiseandstracthes_grainsize;
    private Slider s_noiseandstracthes_stratchintensitymin;
    private Slider s_noiseandstracthes_stratchintensitymax;
    private Slider s_noiseandstracthes_stratchfps;
    private Slider s_noiseandstracthes_stratchjitter;
    private Slider s_camera_fovorsize;
    private Slider s_camera_posx;
    private Slider s_camera_posy;
    private Slider s_camera_posz;
    private Slider s_camera_rotx;
    private Slider s_camera_roty;
    private Slider s_camera_rotz;

    /// <summary>
    /// Free-text numeric fields parsed with float.TryParse. Text that does not parse leaves the
    /// target value at 0 rather than keeping the previous one.
    /// </summary>
    private InputField i_bloom_intensity;
    private InputField i_vignette_chromaticaberration;
    private InputField i_edgedetection_depthsensitivity;
    private InputField i_edgedetection_normalssentivity;
    private InputField i_edgedetection_sampledistance;
    private InputField i_edgedetection_edgeexponent;
    private InputField i_edgedetection_luminancethreshold;
    private InputField i_vortex_centerx;
    private InputField i_vortex_centery;
    private InputField i_vortex_angle;
    private InputField i_vortex_radiusx;
    private InputField i_vortex_radiusy;
    private InputField i_depthoffield_smoothness;
    private InputField i_depthoffield_blurspread;

    /// <summary>
    /// Dropdown whose selected option text, not its index, selects the edge-detection mode by
    /// string comparison.
    /// </summary>
    private Dropdown d_edgedetection_mode;

    /// <summary>
    /// Secondary switches inside the motion blur, noise and camera groups.
    /// </summary>
    private Toggle t_motionblur_extrablur;
    private Toggle t_noiseandstracthes_monochrome;
    private Toggle t_cameraorthographic;


    //getcomponents
    private Bloom bloom;
    /// <summary>
    /// Effect components cached from the camera in Awake. GetComponent returns null when a
    /// component is missing, so the camera object must carry all of them.
    /// </summary>
    private VignetteAndChromaticAberration vignette;
    private Blur blur;
    private EdgeDetection edgedetection;
    private ColorCorrectionCurves colorcorrection;
    private MotionBlur motionblur;
    private Fisheye fisheye;
    private Vortex vortex;
    private ContrastStretch contraststretch;
    private ContrastEnhance contrastenhance;
    private DepthOfFieldDeprecated depthoffield;
    private NoiseAndScratches noiseandstratches;

   
    /// <summary>
    /// Name of the active preset, also persisted under the PlayerPrefs key "cshader". The literal
    /// "Standard Shader" means the built-in preset rather than a file.
    /// </summary>
    public string currentshader = "Standard Shader";
    /// <summary>
    /// Root folder for saved presets, ending in a backslash. Each preset lives in its own subfolder
    /// named after its title, holding title.atcs.
    /// </summary>
    private string customshaderspath;
    /// <summary>
    /// Mirror of the toggles as of the last calculateandapply call. saveshader stores these flags,
    /// not the live toggle state.
    /// </summary>
    bool isbloom;
    bool isvignette;
    bool isblur;
    bool isedgedetection;
    bool iscolorcorrection;
    bool ismotionblur;
    bool isfisheye;
    bool isvortex;
    bool iscontraststretch;
    bool iscontrastenhance;
    bool isdepthoffield;
    bool isnoiseandstratches;
    bool iscamera;


    /// <summary>
    /// Last computed value for each effect setting. A group is refreshed only while its effect is
    /// enabled, so a save stores the old value, or 0 if the group was never enabled, for effects
    /// that are off.
    /// </summary>
    float bloom_threshold;
    float bloom_sampledistance;
    float bloom_intensity;
    float vignette_vignetting;
    float vignette_blurredcorners;
    float vignette_blurdistance;
    float vignette_chromaticaberration;
    float blur_blurspread;
    float colorcorrection_saturation;
    float vortex_centerx;
    float vortex_centery;
    float vortex_angle;
    float vortex_radiusx;
    float vortex_radiusy;
    float edgedetection_depthsensitivity;
    float edgedetection_normalssensitivity;
    float edgedetection_sampledistance;
    float edgedetection_edgeexponent;
    float edgedetection_luminancethreshold;
    float edgedetection_edgesonly;
    float motionblur_bluramount;
    float contrastenhance_intensity;
    float contrastenhance_threshold;
    float contrastenhance_blurspread;
    float fisheye_strengthx;
    float fisheye_strengthy;
    float contraststretch_adapdationspeed;
    float contraststretch_limitminimum;
    float contraststretch_limitmaximum;
    float depthoffield_focalsize;
    float depthoffield_focaldistance;
    float depthoffield_smoothness;
    float depthoffield_blurspread;
    float noiseandstracthes_grainintensitymin;
    float noiseandstracthes_grainintensitymax;
    float noiseandstracthes_grainsize;
    float noiseandstracthes_stratchintensitymin;
    float noiseandstracthes_stratchintensitymax;
    float noiseandstracthes_stratchjitter;
    float noiseandstracthes_stratchfps;
    float camera_fovorsize;
    float camera_posx;
    float camera_posy;
    float camera_posz;
    float camera_rotx;
    float camera_roty;
    float camera_rotz;

    /// <summary>
    /// Integer settings, produced by truncating slider values toward zero.
    /// </summary>
    int bloom_bluriterations;
    int blur_iterations;
    int edgedetection_colorr;
    int edgedetection_colorg;
    int edgedetection_colorb;
    /// <summary>
    /// Holds the dropdown's display text. That text is saved as-is and matched against the same
    /// literals when loading.
    /// </summary>
    string edgedetection_mode;

    /// <summary>
    /// Boolean sub-options, copied from their toggles only while the parent effect is enabled.
    /// </summary>
    bool motionblur_extrablur;
    bool noiseandstracthes_monochrome;
    bool camera_orthographic;

    


    /// <summary>
    /// Maps a quality level to a cumulative set of extra camera effects, each level keeping the
    /// ones below it. Example: level 2 turns on antialiasing, fog and noise/grain, and turns off
    /// both ambient-occlusion effects. Level 0 disables all five, and any level of 4 or more
    /// enables all five. Needs mcam to be set first.
    /// </summary>
    public void setshaderquality(int level) {
        Debug.Log("shader quality set:" + level);
        // Each line compares the level against its own threshold, so every component is explicitly
        // set on or off and no earlier state lingers.
        if (level < 1) { mcam.GetComponent<Antialiasing>().enabled = false; }else{mcam.GetComponent<Antialiasing>().enabled = true;}
        if (level < 2) { mcam.GetComponent<GlobalFog>().enabled = false; mcam.GetComponent<NoiseAndGrain>().enabled = false; } else { mcam.GetComponent<GlobalFog>().enabled = true; mcam.GetComponent<NoiseAndGrain>().enabled = true; }
        if (level < 3) { mcam.GetComponent<ScreenSpaceAmbientOcclusion>().enabled = false; }else { mcam.GetComponent<ScreenSpaceAmbientOcclusion>().enabled = true; }
        if (level < 4) { mcam.GetComponent<ScreenSpaceAmbientObscurance>().enabled = false; }else { mcam.GetComponent<ScreenSpaceAmbientObscurance>().enabled = true; }
        



    }

    /// <summary>
    /// Order matters: the camera lookup feeds the quality setup, the component cache and the
    /// scene-specific branch that follow.
    /// </summary>
    void Awake() {
        
        // GameObject.Find returns null when no object has this name, which makes the GetComponent
        // call throw; the scene must contain it.
        mcam = GameObject.Find("MainCamera").GetComponent<Camera>();



        // QualitySettings.GetQualityLevel returns the index of the current quality entry, which
        // setshaderquality reads as a threshold.
        setshaderquality(QualitySettings.GetQualityLevel());

        // Built with backslash separators, so the folder layout assumes Windows-style paths.
        customshaderspath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\";
        bloom = mcam.GetComponent<Bloom>();
        vignette = mcam.GetComponent<VignetteAndChromaticAberration>();
        blur = mcam.GetComponent<Blur>();
        edgedetection = mcam.GetComponent<EdgeDetection>();
        colorcorrection = mcam.GetComponent<ColorCorrectionCurves>();
        motionblur = mcam.GetComponent<MotionBlur>();
        fisheye = mcam.GetComponent<Fisheye>();
        vortex = mcam.GetComponent<Vortex>();
        contraststretch = mcam.GetComponent<ContrastStretch>();
        contrastenhance = mcam.GetComponent<ContrastEnhance>();
        depthoffield = mcam.GetComponent<DepthOfFieldDeprecated>();
        noiseandstratches = mcam.GetComponent<NoiseAndScratches>();

        // In the editor scene the controls are found by child path "group/control" under this
        // object. FindChild returns null for a misspelled or missing name, and the chained
        // GetComponent then throws, so the hierarchy names must match these strings exactly.
        if (Application.loadedLevelName == "shaderlab") {


            t_bloom = transform.FindChild("bloom").FindChild("enabled").GetComponent<Toggle>();
            s_bloom_threshold = transform.FindChild("bloom").FindChild("threshold").GetComponent<Slider>();
            s_bloom_bluriterations = transform.FindChild("bloom").FindChild("bluriterations").GetComponent<Slider>();
            s_bloom_sampledistance = transform.FindChild("bloom").FindChild("sampledistance").GetComponent<Slider>();
            i_bloom_intensity = transform.FindChild("bloom").FindChild("intensity").GetComponent<InputField>();

            t_vignette = transform.FindChild("vignette").FindChild("enabled").GetComponent<Toggle>();
            s_vignette_vignetting = transform.FindChild("vignette").FindChild("vignetting").GetComponent<Slider>();
            s_vignette_blurredcorners = transform.FindChild("vignette").FindChild("blurredcorners").GetComponent<Slider>();
            s_vignette_blurdistance = transform.FindChild("vignette").FindChild("blurdistance").GetComponent<Slider>();
            i_vignette_chromaticaberration = transform.FindChild("vignette").FindChild("chromaticaberration").GetComponent<InputField>();

            t_blur = transform.FindChild("blur").FindChild("enabled").GetComponent<Toggle>();
            s_blur_iterations = transform.FindChild("blur").FindChild("iterations").GetComponent<Slider>();
            s_blur_blurspread = transform.FindChild("blur").FindChild("blurspread").GetComponent<Slider>();

            t_edgedetection = transform.FindChild("edgedetection").FindChild("enabled").GetComponent<Toggle>();
            // The dropdown's option labels must equal the five mode strings compared in
            // calculateandapply, or mode changes are ignored.
            d_edgedetection_mode = transform.FindChild("edgedetection").FindChild("mode").GetComponent<Dropdown>();
            i_edgedetection_depthsensitivity = transform.FindChild("edgedetection").FindChild("depthsensitivity").GetComponent<InputField>();
            i_edgedetection_normalssentivity = transform.FindChild("edgedetection").FindChild("normalssensitivity").GetComponent<InputField>();
            i_edgedetection_sampledistance = transform.FindChild("edgedetection").FindChild("sampledistance").GetComponent<InputField>();
            i_edgedetection_edgeexponent = transform.FindChild("edgedetection").FindChild("edgeexponent").GetComponent<InputField>();
            i_edgedetection_luminancethreshold = transform.FindChild("edgedetection").FindChild("luminancethreshold").GetComponent<InputField>();
            // Edges-only amount plus three sliders for the background colour channels, each
            // expected in 0–255.
            s_edgedetection_edgesonly = transform.FindChild("edgedetection").FindChild("edgesonly").GetComponent<Slider>();
            s_edgedetection_colorr = transform.FindChild("edgedetection").FindChild("colorr").GetComponent<Slider>();
            s_edgedetection_colorg = transform.FindChild("edgedetection").FindChild("colorg").GetComponent<Slider>();
            s_edgedetection_colorb = transform.FindChild("edgedetection").FindChild("colorb").GetComponent<Slider>();

            t_colorcorrection = transform.FindChild("colorcorrection").FindChild("enabled").GetComponent<Toggle>();
            s_colorcorrection_saturation = transform.FindChild("colorcorrection").FindChild("saturation").GetComponent<Slider>();

            t_motionblur = transform.FindChild("motionblur").FindChild("enabled").GetComponent<Toggle>();
            s_motionblur_bluramount = transform.FindChild("motionblur").FindChild("bluramount").GetComponent<Slider>();
            t_motionblur_extrablur = transform.FindChild("motionblur").FindChild("extrablur").GetComponent<Toggle>();

            t_fisheye = transform.FindChild("fisheye").FindChild("enabled").GetComponent<Toggle>();
            s_fisheye_strengthx = transform.FindChild("fisheye").FindChild("strengthx").GetComponent<Slider>();
            s_fisheye_strengthy = transform.FindChild("fisheye").FindChild("strengthy").GetComponent<Slider>();

            t_vortex = transform.FindChild("vortex").FindChild("enabled").GetComponent<Toggle>();
            i_vortex_angle = transform.FindChild("vortex").FindChild("angle").GetComponent<InputField>();
            i_vortex_centerx = transform.FindChild("vortex").FindChild("centerx").GetComponent<InputField>();
            i_vortex_centery = transform.FindChild("vortex").FindChild("centery").GetComponent<InputField>();
            i_vortex_radiusx = transform.FindChild("vortex").FindChild("radiusx").GetComponent<InputField>();
            i_vortex_radiusy = transform.FindChild("vortex").FindChild("radiusy").GetComponent<InputField>();

            t_contraststretch = transform.FindChild("contraststretch").FindChild("enabled").GetComponent<Toggle>();
            s_contraststretch_adapdationspeed = transform.FindChild("contraststretch").FindChild("adapdationspeed").GetComponent<Slider>();
            s_contraststretch_limitminimum = transform.FindChild("contraststretch").FindChild("limitminimum").GetComponent<Slider>();
            s_contraststretch_limitmaximum = transform.FindChild("contraststretch").FindChild("limitmaximum").GetComponent<Slider>();

            t_contrastenhance = transform.FindChild("contrastenhance").FindChild("enabled").GetComponent<Toggle>();
            s_contrastenhance_intensity = transform.FindChild("contrastenhance").FindChild("intensity").GetComponent<Slider>();
            s_contrastenhance_threshold = transform.FindChild("contrastenhance").FindChild("threshold").GetComponent<Slider>();
            s_contrastenhance_blurspread = transform.FindChild("contrastenhance").FindChild("blurspread").GetComponent<Slider>();


            t_depthoffield = transform.FindChild("depthoffield").FindChild("enabled").GetComponent<Toggle>();
            s_depthoffield_focaldistance = transform.FindChild("depthoffield").FindChild("focaldistance").GetComponent<Slider>();
            s_depthoffield_focalsize = transform.FindChild("depthoffield").FindChild("focalsize").GetComponent<Slider>();
            i_depthoffield_blurspread = transform.FindChild("depthoffield").FindChild("blurspread").GetComponent<InputField>();
            i_depthoffield_smoothness = transform.FindChild("depthoffield").FindChild("smoothness").GetComponent<InputField>();

            t_noiseandstratches = transform.FindChild("noiseandstracthes").FindChild("enabled").GetComponent<Toggle>();
            t_noiseandstracthes_monochrome = transform.FindChild("noiseandstracthes").FindChild("monochrome").GetComponent<Toggle>();
            s_noiseandstracthes_grainintensitymin = transform.FindChild("noiseandstracthes").FindChild("grainintensitymin").GetComponent<Slider>();
            s_noiseandstracthes_grainintensitymax = transform.FindChild("noiseandstracthes").FindChild("grainintensitymax").GetComponent<Slider>();
            s_noiseandstracthes_grainsize = transform.FindChild("noiseandstracthes").FindChild("grainsize").GetComponent<Slider>();
            s_noiseandstracthes_stratchintensitymin = transform.FindChild("noiseandstracthes").FindChild("stratchintensitymin").GetComponent<Slider>();
            s_noiseandstracthes_stratchintensitymax = transform.FindChild("noiseandstracthes").FindChild("stratchintensitymax").GetComponent<Slider>();
            s_noiseandstracthes_stratchjitter = transform.FindChild("noiseandstracthes").FindChild("stratchjitter").GetComponent<Slider>();
            s_noiseandstracthes_stratchfps = transform.FindChild("noiseandstracthes").FindChild("stratchfps").GetComponent<Slider>();

            // The camera group has no effect component; its toggle only gates whether these
            // sliders drive mcam.
            t_camera = transform.FindChild("camera").FindChild("enabled").GetComponent<Toggle>();
            t_cameraorthographic = transform.FindChild("camera").FindChild("orthographic").GetComponent<Toggle>();
            s_camera_fovorsize = transform.FindChild("camera").FindChild("fovorsize").GetComponent<Slider>();
            s_camera_posx = transform.FindChild("camera").FindChild("posx").GetComponent<Slider>();
            s_camera_posy = transform.FindChild("camera").FindChild("posy").GetComponent<Slider>();
            s_camera_posz = transform.FindChild("camera").FindChild("posz").GetComponent<Slider>();
            s_camera_rotx = transform.FindChild("camera").FindChild("rotx").GetComponent<Slider>();
            s_camera_roty = transform.FindChild("camera").FindChild("roty").GetComponent<Slider>();
            s_camera_rotz = transform.FindChild("camera").FindChild("rotz").GetComponent<Slider>();



        } else {
            // Outside the editor scene, a non-standard preset name in PlayerPrefs is reapplied,
            // except in the main menu and level editor, which keep their scene settings.
            if (PlayerPrefs.GetString("cshader") != "Standard Shader") {
                if (Application.loadedLevelName != "mainmenu" && Application.loadedLevelName !="leveleditor") { 
                    //0(customshaders)\name\name.atcs
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\" + PlayerPrefs.GetString("cshader") + "\\" + PlayerPrefs.GetString("cshader") + ".atcs")) {
                        // The file must exist at customshaders\name\name.atcs; otherwise the
                        // components keep whatever values the scene gave them.
                        loadshader(PlayerPrefs.GetString("cshader"), Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\" + PlayerPrefs.GetString("cshader") + "\\" + PlayerPrefs.GetString("cshader") + ".atcs");
                    }
                }
            }
        }
        
        
    }

    /// <summary>
    /// Runs only in the editor scene, re-reading every control each frame so edits show live on the
    /// camera.
    /// </summary>
    void Update() {

        if (Application.loadedLevelName == "shaderlab") {
            calculateandapply();
        }

    }

    /// <summary>
    /// Works in three phases: read every toggle, enable or disable the matching components, then
    /// for each enabled effect read its controls, convert them, store them in the value fields and
    /// push them to the component. Disabled effects keep their previous component values and stored
    /// fields.
    /// </summary>
    private void calculateandapply() {



        isbloom = t_bloom.isOn;
        isvignette = t_vignette.isOn;
        isblur = t_blur.isOn;
        isedgedetection = t_edgedetection.isOn;
        iscolorcorrection = t_colorcorrection.isOn;
        ismotionblur = t_motionblur.isOn;
        isfisheye = t_fisheye.isOn;
        isvortex = t_vortex.isOn;
        iscontraststretch = t_contraststretch.isOn;
        iscontrastenhance = t_contrastenhance.isOn;
        isdepthoffield = t_depthoffield.isOn;
        isnoiseandstratches = t_noiseandstratches.isOn;
        // iscamera has no component to enable; it only decides whether the camera block below
        // runs.
        iscamera = t_camera.isOn;


        // Enabling happens before and independently of the settings blocks, so turning an effect
        // off leaves its parameters untouched for when it is turned back on.
        bloom.enabled = isbloom;
        vignette.enabled = isvignette;
        blur.enabled = isblur;
        edgedetection.enabled = isedgedetection;
        colorcorrection.enabled = iscolorcorrection;
        motionblur.enabled = ismotionblur;
        fisheye.enabled = isfisheye;
        vortex.enabled = isvortex;
        contraststretch.enabled = iscontraststretch;
        contrastenhance.enabled = iscontrastenhance;
        depthoffield.enabled = isdepthoffield;
        noiseandstratches.enabled = isnoiseandstratches;
        

        if (isbloom) {
            
            // Threshold and blur iterations are the slider times 10/2.5, i.e. times 4. Example:
            // slider 0.5 gives threshold 2.0 and 2 iterations; slider 0.3 gives 1.2, truncated to
            // 1 iteration. Sample distance is the slider times 10, so 0.25 gives 2.5.
            bloom_threshold = s_bloom_threshold.value * 10 / 2.5f;
            bloom_bluriterations = (int)(s_bloom_bluriterations.value * 10 / 2.5f);
            bloom_sampledistance = s_bloom_sampledistance.value * 10;
            // When the text does not parse, TryParse writes 0 into bloom_intensity, so the effect
            // receives intensity 0.
            float.TryParse(i_bloom_intensity.text, out bloom_intensity);
            bloom.bloomIntensity = bloom_intensity;
            bloom.bloomThreshold = bloom_threshold;
            bloom.bloomBlurIterations = bloom_bluriterations;
            bloom.sepBlurSpread = bloom_sampledistance;


        }

        if (isvignette) {
            
            // The vignette sliders map one-to-one; only chromatic aberration comes from free text.
            vignette_vignetting = s_vignette_vignetting.value;
            vignette_blurredcorners = s_vignette_blurredcorners.value;
            vignette_blurdistance = s_vignette_blurdistance.value;
            float.TryParse(i_vignette_chromaticaberration.text, out vignette_chromaticaberration);

            vignette.intensity = vignette_vignetting;
            vignette.blur = vignette_blurredcorners;
            vignette.blurSpread = vignette_blurdistance;
            vignette.chromaticAberration = vignette_chromaticaberration;
        }

        if (isblur) {
            
            // The slider times 10, truncated: 0.35 gives 3 iterations and anything below 0.1 gives
            // 0.
            blur_iterations = (int)(s_blur_iterations.value*10);
            blur_blurspread = s_blur_blurspread.value;

            blur.iterations = blur_iterations;
            blur.blurSpread = blur_blurspread;
        }

        if (isedgedetection) {

            // The dropdown's value is the selected index, used here to fetch the option's label
            // for the string match below.
            edgedetection_mode = d_edgedetection_mode.options[d_edgedetection_mode.value].text;
            float.TryParse(i_edgedetection_depthsensitivity.text, out edgedetection_depthsensitivity);
            float.TryParse(i_edgedetection_normalssentivity.text, out edgedetection_normalssensitivity);
            float.TryParse(i_edgedetection_sampledistance.text, out edgedetection_sampledistance);
            float.TryParse(i_edgedetection_edgeexponent.text, out edgedetection_edgeexponent);
            float.TryParse(i_edgedetection_luminancethreshold.text, out edgedetection_luminancethreshold);
            edgedetection_edgesonly = s_edgedetection_edgesonly.value;
            // Colour sliders are truncated to int and then cast to byte in the Color32 below.
            // Unchecked byte casts keep only the low 8 bits, so values outside 0–255 wrap.
            edgedetection_colorr = (int)s_edgedetection_colorr.value;
            edgedetection_colorg = (int)s_edgedetection_colorg.value;
            edgedetection_colorb = (int)s_edgedetection_colorb.value;

            // Maps each of the five labels to its mode. Any other text leaves the component's
            // current mode unchanged.
            if (edgedetection_mode == "Triangle Depth Normals") { edgedetection.mode = EdgeDetection.EdgeDetectMode.TriangleDepthNormals; } else if (edgedetection_mode == "Roberts Cross Depth Normals") { edgedetection.mode = EdgeDetection.EdgeDetectMode.RobertsCrossDepthNormals; } else if (edgedetection_mode == "Sobel Depth") { edgedetection.mode = EdgeDetection.EdgeDetectMode.SobelDepth; } else if (edgedetection_mode == "Sobel Depth Thin") { edgedetection.mode = EdgeDetection.EdgeDetectMode.SobelDepthThin; } else if (edgedetection_mode == "Triangle Luminance") { edgedetection.mode = EdgeDetection.EdgeDetectMode.TriangleLuminance; }
            edgedetection.sensitivityDepth = edgedetection_depthsensitivity;
            edgedetection.sensitivityNormals = edgedetection_normalssensitivity;
            edgedetection.sampleDist = edgedetection_sampledistance;
            edgedetection.edgeExp = edgedetection_edgeexponent;
            edgedetection.lumThreshold = edgedetection_luminancethreshold;
            edgedetection.edgesOnly = edgedetection_edgesonly;
            // Alpha is fixed at 255, so the edges-only background is always opaque.
            edgedetection.edgesOnlyBgColor = new Color32((byte)edgedetection_colorr, (byte)edgedetection_colorg, (byte)edgedetection_colorb, 255);
        }

        if (iscolorcorrection) {
            
            // Saturation is the slider times 5. Example: slider 0.244 gives 1.22, the built-in
            // preset's value.
            colorcorrection_saturation = s_colorcorrection_saturation.value * 10 / 2;
            colorcorrection.saturation = colorcorrection_saturation;

        }

        if (ismotionblur) {
            
            // The extra-blur switch is read only inside this block, so it is stored only while
            // motion blur is on.
            motionblur_bluramount = s_motionblur_bluramount.value;
            motionblur_extrablur = t_motionblur_extrablur.isOn;
            motionblur.blurAmount = motionblur_bluramount;
            motionblur.extraBlur = motionblur_extrablur;
        }

        if (isfisheye) {
            
            fisheye_strengthx = s_fisheye_strengthx.value;
            fisheye_strengthy = s_fisheye_strengthy.value;
            fisheye.strengthX = fisheye_strengthx;
            fisheye.strengthY = fisheye_strengthy;
        }

        if (isvortex) {
            
            // Five text fields form two Vector2 values (radius, center) and an angle. Any field
            // that fails to parse becomes 0 in its component.
            float.TryParse(i_vortex_radiusx.text, out vortex_radiusx);
            float.TryParse(i_vortex_radiusy.text, out vortex_radiusy);
            float.TryParse(i_vortex_angle.text, out vortex_angle);
            float.TryParse(i_vortex_centerx.text, out vortex_centerx);
            float.TryParse(i_vortex_centery.text, out vortex_centery);
            vortex.radius = new Vector2(vortex_radiusx, vortex_radiusy);
            vortex.angle = vortex_angle;
            vortex.center = new Vector2(vortex_centerx, vortex_centery);

        }

        if (iscontraststretch) {
            
            // Adaptation speed and both limits map straight from their sliders.
            contraststretch_adapdationspeed = s_contraststretch_adapdationspeed.value;
            contraststretch_limitminimum = s_contraststretch_limitminimum.value;
            contraststretch_limitmaximum = s_contraststretch_limitmaximum.value;
            contraststretch.adaptationSpeed = contraststretch_adapdationspeed;
            contraststretch.limitMinimum = contraststretch_limitminimum;
            contraststretch.limitMaximum = contraststretch_limitmaximum;
        }

        if (iscontrastenhance) {
            
            // All three contrast-enhance values come straight from sliders.
            contrastenhance_intensity = s_contrastenhance_intensity.value;
            contrastenhance_threshold = s_contrastenhance_threshold.value;
            contrastenhance_blurspread = s_contrastenhance_blurspread.value;
            contrastenhance.intensity = contrastenhance_intensity;
            contrastenhance.threshold = contrastenhance_threshold;
            contrastenhance.blurSpread = contrastenhance_blurspread;
        }

        if (isdepthoffield) {
            
            // The focal-distance slider drives focalPoint; smoothness and maximum blur spread come
            // from text and become 0 if unparsable.
            depthoffield_focaldistance = s_depthoffield_focaldistance.value;
            depthoffield_focalsize = s_depthoffield_focalsize.value;
            float.TryParse(i_depthoffield_smoothness.text, out depthoffield_smoothness);
            float.TryParse(i_depthoffield_blurspread.text, out depthoffield_blurspread);
            depthoffield.focalPoint = depthoffield_focaldistance;
            depthoffield.focalSize = depthoffield_focalsize;
            depthoffield.smoothness = depthoffield_smoothness;
            depthoffield.maxBlurSpread = depthoffield_blurspread;


        }

        if (isnoiseandstratches) {
            
            // Grain and scratch ranges are copied as separate min and max sliders; nothing here
            // forces min to be at most max.
            noiseandstracthes_monochrome = t_noiseandstracthes_monochrome.isOn;
            noiseandstracthes_grainintensitymin = s_noiseandstracthes_grainintensitymin.value;
            noiseandstracthes_grainintensitymax = s_noiseandstracthes_grainintensitymax.value;
            noiseandstracthes_grainsize = s_noiseandstracthes_grainsize.value;
            noiseandstracthes_stratchintensitymin = s_noiseandstracthes_stratchintensitymin.value;
            noiseandstracthes_stratchintensitymax = s_noiseandstracthes_stratchintensitymax.value;
            noiseandstracthes_stratchjitter = s_noiseandstracthes_stratchjitter.value;
            noiseandstracthes_stratchfps = s_noiseandstracthes_stratchfps.value;

            noiseandstratches.monochrome = noiseandstracthes_monochrome;
            noiseandstratches.grainIntensityMin = noiseandstracthes_grainintensitymin;
            noiseandstratches.grainIntensityMax = noiseandstracthes_grainintensitymax;
            noiseandstratches.grainSize = noiseandstracthes_grainsize;
            noiseandstratches.scratchIntensityMin = noiseandstracthes_stratchintensitymin;
            noiseandstratches.scratchIntensityMax = noiseandstracthes_stratchintensitymax;
            noiseandstratches.scratchJitter = noiseandstracthes_stratchjitter;
            noiseandstratches.scratchFPS = noiseandstracthes_stratchfps;
        }

        if (iscamera) {
            

            // One slider serves as both size and angle: it becomes orthographicSize when
            // orthographic is on and fieldOfView otherwise, so switching modes reuses the same
            // number.
            camera_orthographic = t_cameraorthographic.isOn;
            camera_fovorsize = s_camera_fovorsize.value;
            camera_posx = s_camera_posx.value;
            camera_posy = s_camera_posy.value;
            camera_posz = s_camera_posz.value;
            camera_rotx = s_camera_rotx.value;
            camera_roty = s_camera_roty.value;
            camera_rotz = s_camera_rotz.value;



            mcam.orthographic = camera_orthographic;

            if (camera_orthographic) { mcam.orthographicSize = camera_fovorsize; } else { mcam.fieldOfView = camera_fovorsize; }

            // Position and rotation are local, i.e. relative to the camera's parent transform;
            // rotation is given as Euler angles in degrees.
            mcam.transform.localPosition = new Vector3(camera_posx, camera_posy, camera_posz);
            mcam.transform.localEulerAngles = new Vector3(camera_rotx, camera_roty, camera_rotz);
        }
    }

    /// <summary>
    /// Serializable record written to and read from .atcs files, with one public field per stored
    /// value of the outer class under the same name. BinaryFormatter records fields by name and
    /// type, so renaming or retyping one changes what existing files can supply.
    /// </summary>
    [System.Serializable]
    public class customshader {
        public bool isbloom;
        public bool isvignette;
        public bool isblur;
        public bool isedgedetection;
        public bool iscolorcorrection;
        public bool ismotionblur;
        public bool isfisheye;
        public bool isvortex;
        public bool iscontraststretch;
        public bool iscontrastenhance;
        public bool isdepthoffield;
        public bool isnoiseandstratches;
        public bool iscamera;


        public float bloom_threshold;
        public float bloom_sampledistance;
        public float bloom_intensity;
        public float vignette_vignetting;
        public float vignette_blurredcorners;
        public float vignette_blurdistance;
        public float vignette_chromaticaberration;
        public float blur_blurspread;
        public float colorcorrection_saturation;
        public float vortex_centerx;
        public float vortex_centery;
        public float vortex_angle;
        public float vortex_radiusx;
        public float vortex_radiusy;
        public float edgedetection_depthsensitivity;
        public float edgedetection_normalssensitivity;
        public float edgedetection_sampledistance;
        public float edgedetection_edgeexponent;
        public float edgedetection_luminancethreshold;
        public float edgedetection_edgesonly;
        public float motionblur_bluramount;
        public float contrastenhance_intensity;
        public float contrastenhance_threshold;
        public float contrastenhance_blurspread;
        public float fisheye_strengthx;
        public float fisheye_strengthy;
        public float contraststretch_adapdationspeed;
        public float contraststretch_limitminimum;
        public float contraststretch_limitmaximum;
        public float depthoffield_focalsize;
        public float depthoffield_focaldistance;
        public float depthoffield_smoothness;
        public float depthoffield_blurspread;
        public float noiseandstracthes_grainintensitymin;
        public float noiseandstracthes_grainintensitymax;
        public float noiseandstracthes_grainsize;
        public float noiseandstracthes_stratchintensitymin;
        public float noiseandstracthes_stratchintensitymax;
        public float noiseandstracthes_stratchjitter;
        public float noiseandstracthes_stratchfps;
        public float camera_fovorsize;
        public float camera_posx;
        public float camera_posy;
        public float camera_posz;
        public float camera_rotx;
        public float camera_roty;
        public float camera_rotz;

        public int bloom_bluriterations;
        public int blur_iterations;
        public int edgedetection_colorr;
        public int edgedetection_colorg;
        public int edgedetection_colorb;
        public string edgedetection_mode;

        public bool motionblur_extrablur;
        public bool noiseandstracthes_monochrome;
        public bool camera_orthographic;
    }

    /// <summary>
    /// Binder used while loading. It resolves only the full name of customshader, which for this
    /// nested type is "shaderlab+customshader". Any other type name throws SerializationException,
    /// so Deserialize fails instead of building that object.
    /// </summary>
    private sealed class customshaderbinder : SerializationBinder {
        public override Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(customshader).FullName) { return typeof(customshader); }
            throw new SerializationException("unexpected type in shader file: " + typeName);
        }
    }

    /// <summary>
    /// Reads title, description and the Workshop flag from the save dialog, writes the current
    /// stored values to customshaders\title\title.atcs, then closes the dialog. It either starts
    /// the Workshop upload chain or reports a local save. It saves what the last calculateandapply
    /// stored, not the live controls.
    /// </summary>
    public void saveshader() {

        bool sendtoworkshop=false;
        // The dialog's fields sit under the first child of the "saveui" object.
        GameObject saveui= transform.FindChild("saveui").transform.GetChild(0).gameObject;
        // The title is used unchanged as folder name, file name, screenshot name and Workshop item
        // title.
        title = saveui.transform.FindChild("title").GetComponent<InputField>().text;
        sendtoworkshop = saveui.transform.FindChild("sendtoworkshop").GetComponent<Toggle>().isOn;
        description = saveui.transform.FindChild("description").GetComponent<InputField>().text;


        // CreateDirectory does nothing when the folder already exists, so saving under an existing
        // title reuses it.
        Directory.CreateDirectory(customshaderspath + title + "\\");

        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create replaces any existing file of the same name.
        FileStream file = File.Open(customshaderspath + title + "\\" + title + ".atcs", FileMode.Create);
        // Each stored value is copied field by field into the record below.
        customshader cs = new customshader();

        cs.isbloom = isbloom;
        cs.isvignette = isvignette;
        cs.isblur = isblur;
        cs.isedgedetection = isedgedetection;
        cs.iscolorcorrection = iscolorcorrection;
        cs.ismotionblur = ismotionblur;
        cs.isfisheye = isfisheye;
        cs.isvortex = isvortex;
        cs.iscontraststretch = iscontraststretch;
        cs.iscontrastenhance = iscontrastenhance;
        cs.isdepthoffield = isdepthoffield;
        cs.isnoiseandstratches = isnoiseandstratches;
        cs.iscamera = iscamera;


        cs.bloom_intensity = bloom_intensity;
        cs.bloom_threshold = bloom_threshold;
        cs.bloom_bluriterations = bloom_bluriterations;
        cs.bloom_sampledistance = bloom_sampledistance;
        cs.vignette_vignetting = vignette_vignetting;
        cs.vignette_blurredcorners = vignette_blurredcorners;
        cs.vignette_blurdistance = vignette_blurdistance;
        cs.vignette_chromaticaberration = vignette_chromaticaberration;
        cs.blur_iterations = blur_iterations;
        cs.blur_blurspread = blur_blurspread;
        cs.edgedetection_depthsensitivity = edgedetection_depthsensitivity;
        cs.edgedetection_normalssensitivity = edgedetection_normalssensitivity;
        cs.edgedetection_sampledistance = edgedetection_sampledistance;
        cs.edgedetection_edgeexponent = edgedetection_edgeexponent;
        cs.edgedetection_luminancethreshold = edgedetection_luminancethreshold;
        cs.edgedetection_edgesonly = edgedetection_edgesonly;
        cs.edgedetection_colorr = edgedetection_colorr;
        cs.edgedetection_colorg = edgedetection_colorg;
        cs.edgedetection_colorb = edgedetection_colorb;
        cs.edgedetection_mode = edgedetection_mode;
        cs.colorcorrection_saturation = colorcorrection_saturation;
        cs.motionblur_bluramount = motionblur_bluramount;
        cs.motionblur_extrablur = motionblur_extrablur;
        cs.fisheye_strengthx = fisheye_strengthx;
        cs.fisheye_strengthy = fisheye_strengthy;
        cs.vortex_radiusx = vortex_radiusx;
        cs.vortex_radiusy = vortex_radiusy;
        cs.vortex_angle = vortex_angle;
        cs.vortex_centerx = vortex_centerx;
        cs.vortex_centery = vortex_centery;
        cs.contraststretch_adapdationspeed = contraststretch_adapdationspeed;
        cs.contraststretch_limitminimum = contraststretch_limitminimum;
        cs.contraststretch_limitmaximum = contraststretch_limitmaximum;
        cs.contrastenhance_intensity = contrastenhance_intensity;
        cs.contrastenhance_threshold = contrastenhance_threshold;
        cs.contrastenhance_blurspread = contrastenhance_blurspread;
        cs.depthoffield_focaldistance = depthoffield_focaldistance;
        cs.depthoffield_focalsize = depthoffield_focalsize;
        cs.depthoffield_smoothness = depthoffield_smoothness;
        cs.depthoffield_blurspread = depthoffield_blurspread;
        cs.noiseandstracthes_monochrome = noiseandstracthes_monochrome;
        cs.noiseandstracthes_grainintensitymin = noiseandstracthes_grainintensitymin;
        cs.noiseandstracthes_grainintensitymax = noiseandstracthes_grainintensitymax;
        cs.noiseandstracthes_grainsize = noiseandstracthes_grainsize;
        cs.noiseandstracthes_stratchintensitymin = noiseandstracthes_stratchintensitymin;
        cs.noiseandstracthes_stratchintensitymax = noiseandstracthes_stratchintensitymax;
        cs.noiseandstracthes_stratchjitter = noiseandstracthes_stratchjitter;
        cs.noiseandstracthes_stratchfps = noiseandstracthes_stratchfps;
        cs.camera_orthographic = camera_orthographic;
        cs.camera_fovorsize = camera_fovorsize;
        cs.camera_posx = camera_posx;
        cs.camera_posy = camera_posy;
        cs.camera_posz = camera_posz;
        cs.camera_rotx = camera_rotx;
        cs.camera_roty = camera_roty;
        cs.camera_rotz = camera_rotz;

        // The whole record is written as one object graph.
        bf.Serialize(file, cs);
        file.Close();

        Debug.Log("custom shader saved to" + customshaderspath + title + "\\" + title + ".atcs");
        gameObject.GetComponent<sltabcontroller>().closesaveui();

        // For Workshop uploads, the screenshot is taken first so the preview exists. previewpath
        // must equal the name takescreenshot writes. The content path is the preset folder itself.
        // newitem only starts the asynchronous chain; completion is reported through the
        // call-result handlers.
        if (sendtoworkshop) { 
            Debug.Log("send to workshop = True");
            takescreenshot();
            previewpath = Path.GetTempPath() + title + ".jpeg";
            contentpath = customshaderspath + title;
            newitem();
        } else {
            gameObject.GetComponent<sltabcontroller>().shadersaved();
        }
        
    }
    /// <summary>
    /// Renders one frame of the main camera into an off-screen texture of resWidth by resHeight
    /// (1280×720) with a 24-bit depth buffer, copies it to the CPU and saves it as a JPEG in the
    /// temp folder under the preset title.
    /// </summary>
    private void takescreenshot() {

        // Looks up the camera by name again rather than reusing mcam; both refer to the object
        // named "MainCamera".
        Camera Camera = GameObject.Find("MainCamera").GetComponent<Camera>();
        RenderTexture CameraRT = new RenderTexture(resWidth, resHeight, 24);
        Camera.targetTexture = CameraRT;
        Texture2D ScreenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);


        Camera.Render();

        // ReadPixels copies from whichever render texture is active, so the camera's texture must
        // be made active after Render and before the read.
        RenderTexture.active = CameraRT;
        ScreenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);


        // Clearing the target and the active texture returns the camera to on-screen rendering
        // before the temporary texture is destroyed.
        Camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(CameraRT);

        byte[] bytes = ScreenShot.EncodeToJPG();
        Destroy(ScreenShot);
        // This path must match previewpath built in saveshader, which is handed to Steam as the
        // item preview.
        string filename = Path.GetTempPath() + title + ".jpeg";
        File.WriteAllBytes(filename, bytes);

    }


    /// <summary>
    /// Loads a preset from path and applies it. The camera first returns to the default pose and
    /// 50° perspective view, then every component is enabled or disabled from the file and given
    /// all its stored values, even for effects that stay disabled. The stored camera settings
    /// replace the default pose only when the preset's camera flag is set. name is used only for
    /// logging and as the new current preset.
    /// </summary>
    public void loadshader(string name,string path) {

        if (File.Exists(path)) {

            BinaryFormatter bf = new BinaryFormatter();
            // The binder restricts which type the stream may produce; see customshaderbinder.
            bf.Binder = new customshaderbinder();
            FileStream file = File.Open(path, FileMode.Open);
            customshader cs;
            // The finally block closes the file even when deserialization throws. The exception
            // still propagates, so nothing after it runs and the components are left as they were.
            try {
                cs = (customshader)bf.Deserialize(file);
            } finally {
                file.Close();
            }
            // The same default pose as loadstandardshader and resetcamera: position (0, 0.110,
            // -3.26), no rotation.
            mcam.transform.localPosition = new Vector3(0f, .110f, -3.26f);
            mcam.transform.localEulerAngles = new Vector3(0, 0, 0);

            mcam.orthographic = false;
            mcam.fieldOfView = 50f;
            bloom.enabled = cs.isbloom;
            vignette.enabled = cs.isvignette;
            blur.enabled = cs.isblur;
            edgedetection.enabled = cs.isedgedetection;
            colorcorrection.enabled = cs.iscolorcorrection;
            motionblur.enabled = cs.ismotionblur;
            fisheye.enabled = cs.isfisheye;
            vortex.enabled = cs.isvortex;
            contraststretch.enabled = cs.iscontraststretch;
            contrastenhance.enabled = cs.iscontrastenhance;
            depthoffield.enabled = cs.isdepthoffield;
            noiseandstratches.enabled = cs.isnoiseandstratches;

            bloom.bloomIntensity = cs.bloom_intensity;
            bloom.bloomThreshold = cs.bloom_threshold;
            bloom.bloomBlurIterations = cs.bloom_bluriterations;
            bloom.sepBlurSpread = cs.bloom_sampledistance;
            vignette.intensity = cs.vignette_vignetting;
            vignette.blur = cs.vignette_blurredcorners;
            vignette.blurSpread = cs.vignette_blurdistance;
            vignette.chromaticAberration = cs.vignette_chromaticaberration;
            blur.iterations = cs.blur_iterations;
            blur.blurSpread = cs.blur_blurspread;

            // Same label-to-mode mapping as calculateandapply; an unrecognised stored label keeps
            // the current mode.
            if (cs.edgedetection_mode == "Triangle Depth Normals") { edgedetection.mode = EdgeDetection.EdgeDetectMode.TriangleDepthNormals; } else if (cs.edgedetection_mode == "Roberts Cross Depth Normals") { edgedetection.mode = EdgeDetection.EdgeDetectMode.RobertsCrossDepthNormals; } else if (cs.edgedetection_mode == "Sobel Depth") { edgedetection.mode = EdgeDetection.EdgeDetectMode.SobelDepth; } else if (cs.edgedetection_mode == "Sobel Depth Thin") { edgedetection.mode = EdgeDetection.EdgeDetectMode.SobelDepthThin; } else if (cs.edgedetection_mode == "Triangle Luminance") { edgedetection.mode = EdgeDetection.EdgeDetectMode.TriangleLuminance; }
            edgedetection.sensitivityDepth = cs.edgedetection_depthsensitivity;
            edgedetection.sensitivityNormals = cs.edgedetection_normalssensitivity;
            edgedetection.sampleDist = cs.edgedetection_sampledistance;
            edgedetection.edgeExp = cs.edgedetection_edgeexponent;
            edgedetection.lumThreshold = cs.edgedetection_luminancethreshold;
            edgedetection.edgesOnly = cs.edgedetection_edgesonly;
            edgedetection.edgesOnlyBgColor = new Color32((byte)cs.edgedetection_colorr, (byte)cs.edgedetection_colorg, (byte)cs.edgedetection_colorb, 255);

            colorcorrection.saturation = cs.colorcorrection_saturation;
            motionblur.blurAmount = cs.motionblur_bluramount;
            motionblur.extraBlur = cs.motionblur_extrablur;
            fisheye.strengthX = cs.fisheye_strengthx;
            fisheye.strengthY = cs.fisheye_strengthy;
            vortex.radius = new Vector2(cs.vortex_radiusx, cs.vortex_radiusy);
            vortex.angle = cs.vortex_angle;
            vortex.center = new Vector2(cs.vortex_centerx, cs.vortex_centery);
            contraststretch.adaptationSpeed = cs.contraststretch_adapdationspeed;
            contraststretch.limitMinimum = cs.contraststretch_limitminimum;
            contraststretch.limitMaximum = cs.contraststretch_limitmaximum;
            contrastenhance.intensity = cs.contrastenhance_intensity;
            contrastenhance.threshold = cs.contrastenhance_threshold;
            contrastenhance.blurSpread = cs.contrastenhance_blurspread;
            depthoffield.focalPoint = cs.depthoffield_focaldistance;
            depthoffield.focalSize = cs.depthoffield_focalsize;
            depthoffield.smoothness = cs.depthoffield_smoothness;
            depthoffield.maxBlurSpread = cs.depthoffield_blurspread;
            noiseandstratches.monochrome = cs.noiseandstracthes_monochrome;
            noiseandstratches.grainIntensityMin = cs.noiseandstracthes_grainintensitymin;
            noiseandstratches.grainIntensityMax = cs.noiseandstracthes_grainintensitymax;
            noiseandstratches.grainSize = cs.noiseandstracthes_grainsize;
            noiseandstratches.scratchIntensityMin = cs.noiseandstracthes_stratchintensitymin;
            noiseandstratches.scratchIntensityMax = cs.noiseandstracthes_stratchintensitymax;
            noiseandstratches.scratchJitter = cs.noiseandstracthes_stratchjitter;
            noiseandstratches.scratchFPS = cs.noiseandstracthes_stratchfps;
            // Applies the saved camera block only when the preset's camera flag is set; the ortho
            // flag again decides whether the stored value is size or field of view.
            if (cs.iscamera) {
                mcam.orthographic = cs.camera_orthographic;
                if (mcam.orthographic) { mcam.orthographicSize = cs.camera_fovorsize; } else { mcam.fieldOfView = cs.camera_fovorsize; }
                mcam.transform.localPosition = new Vector3(cs.camera_posx, cs.camera_posy, cs.camera_posz);
                mcam.transform.localEulerAngles = new Vector3(cs.camera_rotx, cs.camera_roty, cs.camera_rotz);
            }

            




        }

        // Records the name as the active preset under the PlayerPrefs key Awake reads, so later
        // scene loads reapply it.
        Debug.Log("custom shader '" + name + "' loaded");
        currentshader = name;
        PlayerPrefs.SetString("cshader", currentshader);
        

    }



    /// <summary>
    /// Restores the built-in preset and persists its name. It enables bloom, vignette, edge
    /// detection and colour correction, and disables the other eight components. It sets parameters
    /// only for the four enabled effects; the rest keep whatever values they had. The editor
    /// controls are not updated.
    /// </summary>
    public void loadstandardshader() {


        currentshader = "Standard Shader";
        PlayerPrefs.SetString("cshader", currentshader);


        bloom.enabled = true;
        vignette.enabled = true;
        blur.enabled = false;
        edgedetection.enabled = true;
        colorcorrection.enabled = true;
        motionblur.enabled = false;
        fisheye.enabled = false;
        vortex.enabled = false;
        contraststretch.enabled = false;
        contrastenhance.enabled = false;
        depthoffield.enabled = false;
        noiseandstratches.enabled = false;

        // Fixed preset values for the four effects that stay on.
        bloom.bloomIntensity = 1.87f;
        bloom.bloomThreshold = .490f;
        bloom.bloomBlurIterations = 2;
        bloom.sepBlurSpread = 2.5f;
        vignette.intensity = .2f;
        vignette.blur = .18f;
        vignette.blurSpread = .42f;
        vignette.chromaticAberration = .2f;
        edgedetection.mode = EdgeDetection.EdgeDetectMode.SobelDepth;
        edgedetection.edgeExp = 1;
        edgedetection.sampleDist = 1;
        edgedetection.edgesOnly = 0;
        // A white background colour for edges-only mode; with edgesOnly at 0 the edges are drawn
        // over the normal image.
        edgedetection.edgesOnlyBgColor = Color.white;
        colorcorrection.saturation = 1.22f;

        // Same default camera view and pose as at the start of loadshader.
        mcam.orthographic = false;
        mcam.fieldOfView = 50f;
        mcam.transform.localPosition = new Vector3(0f, .110f, -3.26f);
        mcam.transform.localEulerAngles = new Vector3(0, 0, 0);




    }

    /// <summary>
    /// Resets only the camera controls, not the camera itself. The next Update pushes these values
    /// to mcam, and only while the camera toggle is on. Setting Slider.value clamps it to the
    /// slider's range, so the ranges must cover these defaults.
    /// </summary>
    public void resetcamera() {

        t_cameraorthographic.isOn = false;
        s_camera_fovorsize.value = 50;
        s_camera_posx.value = 0;
        s_camera_posy.value = .110f;
        s_camera_posz.value = -3.26f;
        s_camera_rotx.value = 0;
        s_camera_roty.value = 0;
        s_camera_rotz.value = 0;

    }

    //wshopitem
    private CGameID m_GameID;

    /// <summary>
    /// Call-result holders created in OnEnable. Set binds an API call handle to the handler given
    /// to Create, which runs when Steam reports the result.
    /// </summary>
    private CallResult<CreateItemResult_t> OnCreateItemResultCallResult;
    private CallResult<SubmitItemUpdateResult_t> OnSubmitItemUpdateResultCallResult;

    /// <summary>
    /// Update handle opened in OnCreateItemResult and filled and submitted in OnUpdateItem.
    /// </summary>
    UGCUpdateHandle_t m_UGCUpdateHandle;
    /// <summary>
    /// Application id passed to item creation and update, set in OnEnable.
    /// </summary>
    AppId_t appid;
    /// <summary>
    /// Every uploaded item carries the single tag "Shader".
    /// </summary>
    private IList<string> tags = new string[] { "Shader" };
    /// <summary>
    /// Set by saveshader just before newitem; read when the update handle is filled.
    /// </summary>
    private string contentpath;
    private string previewpath;
    /// <summary>
    /// Id of the created item, used for the update and for the item page opened after a successful
    /// submit.
    /// </summary>
    private PublishedFileId_t PublishedFileId;
    private string id;

    /// <summary>
    /// Defaults, overwritten by saveshader from the save dialog before any file or upload uses
    /// them.
    /// </summary>
    private string title = "customshader";
    private string description = "customshader";
    /// <summary>
    /// Screenshot size in pixels for the Workshop preview.
    /// </summary>
    private int resWidth = 1280;
    private int resHeight = 720;

    /// <summary>
    /// Sets up the Workshop chain when the component is enabled. If Steam is not initialised at
    /// that point it returns early and the call results stay null, so the upload path needs Steam
    /// ready before this runs.
    /// </summary>
    private void OnEnable() {
        if (!SteamManager.Initialized) {
            return;
        }
        m_GameID = new CGameID(SteamUtils.GetAppID());

        OnCreateItemResultCallResult = CallResult<CreateItemResult_t>.Create(OnCreateItemResult);
        OnSubmitItemUpdateResultCallResult = CallResult<SubmitItemUpdateResult_t>.Create(OnSubmitItemUpdateResult);

        // The id for Workshop calls comes from this literal, not from the GetAppID value read
        // above.
        appid = new AppId_t(474830);
    }

    /// <summary>
    /// Starts creating a community item. The call returns at once with a handle, and the result
    /// arrives later in OnCreateItemResult.
    /// </summary>
    private void newitem() {
        SteamAPICall_t handle = SteamUGC.CreateItem(appid, EWorkshopFileType.k_EWorkshopFileTypeCommunity);

        // A null handler here keeps the one passed to Create.
        OnCreateItemResultCallResult.Set(handle, null);
    }

    /// <summary>
    /// On success, stores the new item id, opens an update handle for it and fills and submits it.
    /// On any other result it only logs, so the dialog receives no further status from this chain.
    /// </summary>
    void OnCreateItemResult(CreateItemResult_t pCallback, bool bIOFailure) {
        if (!SteamManager.Initialized) {
            return;
        }
        if (pCallback.m_eResult == EResult.k_EResultOK) {

            Debug.Log("id created:" + pCallback.m_nPublishedFileId);
            PublishedFileId = pCallback.m_nPublishedFileId;

            m_UGCUpdateHandle = SteamUGC.StartItemUpdate(appid, PublishedFileId);

            OnUpdateItem();
        } else {
            Debug.Log("id creation failed," + pCallback.m_eResult);

        }
    }

    /// <summary>
    /// Fills the update handle with the saved title and description, public visibility, the tag
    /// list, the preset folder as content and the JPEG as preview. It submits with the change note
    /// "created", binds the result to OnSubmitItemUpdateResult and tells the tab controller the
    /// upload is in progress.
    /// </summary>
    private void OnUpdateItem() {

        SteamUGC.SetItemTitle(m_UGCUpdateHandle, title);
        SteamUGC.SetItemDescription(m_UGCUpdateHandle, description);
        SteamUGC.SetItemVisibility(m_UGCUpdateHandle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPublic);
        SteamUGC.SetItemTags(m_UGCUpdateHandle, tags);
        SteamUGC.SetItemContent(m_UGCUpdateHandle, contentpath);
        SteamUGC.SetItemPreview(m_UGCUpdateHandle, previewpath);

        SteamAPICall_t handle = SteamUGC.SubmitItemUpdate(m_UGCUpdateHandle, "created");
        OnSubmitItemUpdateResultCallResult.Set(handle, null);
        Debug.Log("submititem");
        gameObject.GetComponent<sltabcontroller>().workshopuploading();
        
    }

    /// <summary>
    /// Final step of the upload chain. On success it tells the tab controller and opens the new
    /// item's page in the Steam overlay using the stored id. Otherwise it passes the result name to
    /// the controller's failure handler.
    /// </summary>
    void OnSubmitItemUpdateResult(SubmitItemUpdateResult_t pCallback, bool bIOFailure) {
        Debug.Log(pCallback.m_eResult);
        if (pCallback.m_eResult == EResult.k_EResultOK) {
            gameObject.GetComponent<sltabcontroller>().workshopok();
            SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com/sharedfiles/filedetails/?id=" + PublishedFileId.ToString() + "&searchtext=");
        }else{
            gameObject.GetComponent<sltabcontroller>().workshopfailed(pCallback.m_eResult.ToString());
        }
    }


}
