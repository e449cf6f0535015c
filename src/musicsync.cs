/*
 * Plays background music chosen by the loaded scene's build index, keeps a single instance alive
 * across scene loads, and lets the player seek or step through tracks with keys. When sync is on,
 * Update reads the audio spectrum every frame and drives the camera's bloom and chromatic
 * aberration from it. When sync is off, setvolume puts those effects back to fixed values.
 * playcustommusic swaps in a user file, converting MP3 to WAV in the temp folder first, and sets
 * custommusicbenabled. While that flag is set, track stepping and onsceneload leave the clip
 * alone; backtoost clears it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using NAudio.Wave;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;

public class musicsync : MonoBehaviour {

    private AudioSource audiosource;
    /// <summary>
    /// Assigned in the Inspector; several appear more than once in clips so that many scenes share
    /// one track.
    /// </summary>
    public AudioClip prof,blip,thelift,crunk,cyborg,overw,rhino,exit,bitq,reform,march;
    private static musicsync _instance;
    public int enablesync;
    public bool custommusicbenabled;
    /// <summary>
    /// Indexed by Application.loadedLevel, so slot n is the track for the scene with build index n;
    /// the order built in Awake has to follow the scene build order.
    /// </summary>
    private AudioClip[] clips;
    /// <summary>
    /// Slot of the track last chosen by key stepping or by a scene change; H and L move it within 1
    /// to the loaded level.
    /// </summary>
    private int currentclip;

    /// <summary>
    /// Filled by GetSpectrumData, which needs a power-of-two length; only bins 252 to 254 are read.
    /// </summary>
    float[] spectrum = new float[1024];



    void Awake() {
        //copy the variable to itself across scenes
        if (!_instance) {
            _instance = this;
        } else {
            // A copy that arrives with a newly loaded scene removes its whole GameObject, so the
            // first instance and its playing clip carry on.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);

        audiosource = GetComponent<AudioSource>();
        // Built in Awake from the Inspector-assigned clips; 31 entries cover build indices 0 to
        // 30, and a track is repeated once for each scene that uses it.
        clips = new AudioClip[] { prof, bitq, bitq, bitq, bitq, overw, overw, overw, exit, exit, exit, rhino, rhino, reform, reform, reform, cyborg, cyborg, cyborg, thelift, thelift, thelift, blip, blip, blip, march, march, march, crunk, crunk,crunk};
    }

    void Start() {
        setvolume();
    }

    void Update() {
        //level syncing "bloom effect"
        if (enablesync == 1) {
            audiosource.GetSpectrumData (spectrum, 0, FFTWindow.Hamming);

            float bloomintensity;
            // Averages three bins, takes the absolute natural log and maps it as ((11 - |ln a|) /
            // 2)^2 / 2, so a louder band gives a smaller log and a larger result; a = e^-5 gives
            // (6/2)^2/2 = 4.5, while a = e^-1 gives 12.5.
            bloomintensity = ((11 - Mathf.Abs(Mathf.Log((spectrum[252] + spectrum[253] + spectrum[254]) / 3))) / 2) * ((11 - Mathf.Abs(Mathf.Log((spectrum[252] + spectrum[253] + spectrum[254]) / 3))) / 2) / 2;
            // Results of 10 or more fall back to the fixed 1.87 that setvolume uses when sync is
            // off; this includes the infinity that a bin average of 0 produces.
            if (bloomintensity < 10) {
                GameObject.Find("MainCamera").GetComponent<Bloom>().bloomIntensity = bloomintensity;
            } else {
                GameObject.Find("MainCamera").GetComponent<Bloom>().bloomIntensity = 1.87f;
            }

            // Same log mapping without the halving, (11 - |ln a|)^2 / 4, so a = e^-5 gives 36 / 4
            // = 9.
            GameObject.Find("MainCamera").GetComponent<VignetteAndChromaticAberration>().chromaticAberration
                = (11 - Mathf.Abs(Mathf.Log((spectrum[252] + spectrum[253] + spectrum[254]) / 3))) *
                        (11 - Mathf.Abs(Mathf.Log((spectrum[252] + spectrum[253] + spectrum[254]) / 3))) / 4;
        }

        //music stopping and playling
        if (Application.loadedLevelName != "mainmenu"){
            // J and K seek ten seconds back or forward in whatever clip is playing, custom music
            // included.
            if (Input.GetKeyDown(KeyCode.J)){
                audiosource.time -= 10;
            }
            if (Input.GetKeyDown(KeyCode.K)){
                audiosource.time += 10;
            }
            // H steps back through slots 1 to the loaded level and wraps from 1 to the loaded
            // level; the repeated checks skip up to four more slots holding the clip already
            // playing. At build index 7 with overw playing from slot 7, slots 6 and 5 are also
            // overw, so it lands on 4 and plays bitq.
            if (Input.GetKeyDown(KeyCode.H) && !custommusicbenabled){
                if (currentclip == 1) {
                    currentclip = Application.loadedLevel;
                }
                else {
                    currentclip -= 1;
                    if (audiosource.clip == clips[currentclip] && currentclip > 1) {
                        currentclip -= 1;
                    }
                    if (audiosource.clip == clips[currentclip] && currentclip > 1) {
                        currentclip -= 1;
                    }
                    if (audiosource.clip == clips[currentclip] && currentclip > 1) {
                        currentclip -= 1;
                    }
                    if (audiosource.clip == clips[currentclip] && currentclip > 1) {
                        currentclip -= 1;
                    }
                }

                audiosource.time = 0;
                audiosource.clip = clips[currentclip];
                audiosource.Play();
            }
            // L mirrors H upward: from the loaded level's slot it wraps to 1; otherwise it
            // advances and skips up to four slots equal to the playing clip, stopping at the
            // loaded level's slot.
            if (Input.GetKeyDown(KeyCode.L) && !custommusicbenabled){
                if (currentclip == Application.loadedLevel) {
                    currentclip = 1;
                }
                else {
                    currentclip += 1;
                    if (audiosource.clip == clips[currentclip] && currentclip < Application.loadedLevel) {
                        currentclip += 1;
                    }
                    if (audiosource.clip == clips[currentclip] && currentclip < Application.loadedLevel) {
                        currentclip += 1;
                    }
                    if (audiosource.clip == clips[currentclip] && currentclip < Application.loadedLevel) {
                        currentclip += 1;
                    }
                    if (audiosource.clip == clips[currentclip] && currentclip < Application.loadedLevel) {
                        currentclip += 1;
                    }
                }

                audiosource.time = 0;
                audiosource.clip = clips[currentclip];
                audiosource.Play();
            }
        }
    }



    /// <summary>
    /// Decodes the whole MP3 through NAudio's Mp3FileReader, with frames handled by
    /// Mp3Codec.Mp3FrameDecompressor, and writes it as a PCM WAV file; the using block disposes the
    /// reader after the write.
    /// </summary>
    public static void Mp3ToWav(string mp3File, string outputFile) {//http://stackoverflow.com/questions/7974242/convert-mp3-to-pcm-in-c-sharp
        using (Mp3FileReader reader = new Mp3FileReader(mp3File, format => new Mp3Codec.Mp3FrameDecompressor(format)))
            WaveFileWriter.CreateWaveFile(outputFile, reader);
    }

    /// <summary>
    /// Switches to the new scene's track by build index, but leaves the clip playing when it
    /// already matches, so scenes that share a track continue without a restart. Custom music, the
    /// level editor and custom levels are skipped, and entering the level editor destroys this
    /// persistent object.
    /// </summary>
    public void onsceneload() {
        if (!custommusicbenabled && Application.loadedLevelName != "leveleditor" && Application.loadedLevelName != "customlevel" && audiosource.clip != clips[Application.loadedLevel]) {
            audiosource.time = 0;
            audiosource.clip = clips[Application.loadedLevel];
            audiosource.Play();
            // Re-anchors H/L stepping at this level, but only when the track actually changed.
            currentclip = Application.loadedLevel;
        }
        if (Application.loadedLevelName == "leveleditor") {
            Destroy(gameObject);
        }
    }

    public void setvolume() {
        // PlayerPrefs returns 0 for keys never saved, so without stored settings the volume is 0
        // and sync is off.
        audiosource.volume = PlayerPrefs.GetFloat("musicvolume");
        enablesync = PlayerPrefs.GetInt("enablesync");
        if (Application.loadedLevelName != "mainmenu") {
            if (enablesync == 0) {
                // With sync off, the camera effects go back to fixed values, but only while the
                // Manager's shaderlab reports the standard shader.
                if (GameObject.Find("Manager").GetComponent<shaderlab>().currentshader == "Standard Shader") {
                    GameObject.Find("MainCamera").GetComponent<Bloom>().bloomIntensity = 1.87f;
                    GameObject.Find("MainCamera").GetComponent<VignetteAndChromaticAberration>().chromaticAberration = 0.2f;
                }
            }
        }
    }
    /// <summary>
    /// Clears the flag first so that onsceneload replaces the custom clip with the level's track,
    /// then pauses it.
    /// </summary>
    public void backtoost() {
        custommusicbenabled = false;
        onsceneload();
        audiosource.Pause();
    }
    /// <summary>
    /// Coroutine to run with StartCoroutine. The extension is the last three characters, compared
    /// case-sensitively, so the path needs at least three characters and only a lowercase mp3 is
    /// converted. Any other file is copied as it is to currentsong.&lt;ext&gt; in the temp folder.
    /// </summary>
    public IEnumerator playcustommusic(string file) {
        char[] extenstionchars = { file[file.Length - 3], file[file.Length - 2], file[file.Length - 1] }; //get the last 3 chars in a array
        string extenston = new string(extenstionchars); //turn char array to string

        if (file[file.Length - 3] == 'm' && file[file.Length - 2] == 'p' && file[file.Length - 1] == '3') { //if mp3
            Directory.CreateDirectory(System.IO.Path.GetTempPath() + "\\TimeinTime"); //creat folder if not exists
            Mp3ToWav(file, (System.IO.Path.GetTempPath() + "\\TimeinTime\\currentsong.wav")); //Mp3ToWav
            extenston = "wav"; //set new extenston
        } else {
            Directory.CreateDirectory(System.IO.Path.GetTempPath() + "\\TimeinTime"); //creat folder if not exists
            System.IO.File.WriteAllBytes ((System.IO.Path.GetTempPath() + "\\TimeinTime\\currentsong."+extenston), System.IO.File.ReadAllBytes(file));
        }

        // Loads the temp copy through WWW from a file URL; the loop yields the request until the
        // clip reports that it can play.
        WWW www = new WWW ("file://" + (System.IO.Path.GetTempPath() + "\\TimeinTime\\currentsong." + extenston));     
        AudioClip audioclip = www.audioClip;

        //wait till it load
        while (!audioclip.isReadyToPlay) {
            Debug.Log("still in loop");
            yield return www;
        }

        //play the custom music
        audiosource.clip = audioclip;
        audiosource.time = 0;
        // Play followed at once by Pause leaves the clip loaded at time zero but silent; the flag
        // set afterwards keeps H/L and onsceneload from replacing it.
        audiosource.Play ();
        audiosource.Pause ();

        Debug.Log("custom music ready to play");
        custommusicbenabled = true;
    }
}
