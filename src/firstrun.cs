/*
 * On every Awake, writes default audio, sync, shader and fullscreen preferences if the save
 * profile file is missing from the game folder under the user's Documents directory. It then makes
 * sure the save and custom content folders exist.
 */
using UnityEngine;

using System.IO;
using System;

public class firstrun : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        string folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        
        if (!File.Exists(folder + "\\TortaRio\\TimeinTime\\save\\profile.at"))
        {
            PlayerPrefs.SetFloat("musicvolume", 1);
            PlayerPrefs.SetFloat("sfxvolume", 1);
            PlayerPrefs.SetInt("enablesync", 0);
            PlayerPrefs.SetString("cshader", "Standard Shader");
            PlayerPrefs.SetInt("fullscreen", 1);
            Debug.Log("first run - playerprefs added.");
        }


        // The folders are created after the check, so the check still sees a first run.
        // CreateDirectory does nothing for folders that already exist.
        Directory.CreateDirectory(folder + "\\TortaRio\\TimeinTime\\save");

        Directory.CreateDirectory(folder + "\\TortaRio\\TimeinTime\\customlevels");
        Directory.CreateDirectory(folder + "\\TortaRio\\TimeinTime\\customshaders");
        Directory.CreateDirectory(folder + "\\TortaRio\\TimeinTime\\custommusic");
    }
}
