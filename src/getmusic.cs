/*
 * Fills a dropdown with the built-in track followed by mp3, ogg and wav files from the custom
 * music folder, and plays the selected entry through the musicmanager's musicsync.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;

public class getmusic : MonoBehaviour {

	public Dropdown d_custommusic;
	private List<string> custommusiclist = new List<string>();
	private string musicdirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\custommusic\\";
	private string[] extensions = {"mp3","ogg","wav"};             
	private string[] filenames;
	private string[] custommusicpaths;

	// Use this for initialization
	void Start () {
		// Keeps files whose text after the last dot, lowercased, is a listed extension, so
		// "song.MP3" matches.
		filenames = Directory.GetFiles (musicdirectory,"*.*")
				 .Where(f => extensions.Contains(f.Split('.').Last().ToLower())).ToArray();
		custommusiclist.Add("ST by Jordan Vale");
		foreach (string searchFiles in filenames) {
			custommusiclist.Add (System.IO.Path.GetFileNameWithoutExtension (searchFiles));
			Debug.Log ("music exits: " + searchFiles);
		}
		d_custommusic.AddOptions (custommusiclist);

	}

	public void playmusic () {
		if (d_custommusic.value == 0) {
			GameObject.Find ("musicmanager").GetComponent<musicsync> ().backtoost ();
		} else {
			// Index 0 is the built-in track, so custom entries start at filenames[value - 1].
			GameObject.Find ("musicmanager").GetComponent<musicsync> ().StartCoroutine ("playcustommusic", filenames[d_custommusic.value-1]);
			GameObject.Find ("Manager").GetComponent<SteamStatsAndAchievements> ().unlockachievement ("ACH_LOAD_A_CUSTOM_MUSIC");
		}
	}

}
