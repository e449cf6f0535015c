/*
 * Runs the in-level HUD, the pause menu and the settings panel, and hands deaths to the fail
 * screen. Awake caches the status texts and bars, fills the resolution and quality dropdowns, and
 * reads the due seconds and due time from the parent's manager. For the custom level, Start reads
 * those two values again, using the loader. Each frame, Update handles the pause keys and then
 * redraws the bars from manager.time and manager.secondsleft. Pausing freezes Time.timeScale and
 * the music. Unpausing writes the settings panel's values to PlayerPrefs if it is open, then
 * restores both.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class uicontroller : MonoBehaviour 
{
	float duetime;
	float dueseconds;
	/// <summary>
	/// Static, so the value carries over between scene loads and is shared by every instance.
	/// </summary>
	public static bool ispaused=false;
	private manager manager;
	private escape escape;
	
	Text secondslefttext;
	Text timetext;
	Text warntext;
	Image secondsleftbar;
	Image timebar;

	public GameObject pausemenu;

	public Canvas status;
	public Canvas fail;
	public GameObject pause;
	public GameObject statistics;
	public GameObject settings;
	Resolution[] resolutions;
	
	void Awake(){
		// The manager and escape components must both sit on the parent object.
		this.manager=transform.parent.GetComponent<manager>();
		this.escape=transform.parent.GetComponent<escape>();
		// If the previous scene was left while paused, this restores timeScale, the music and the
		// cursor.
		if (ispaused) {
			unpausegame();
		}
		if (Application.loadedLevelName != "customlevel") {
			// Integer division happens before the float store, so 100 level seconds gives 33.
			dueseconds = manager.levelseconds / 3;
			duetime = manager.duetime;
		}
		
		warntext=status.transform.FindChild("warn").GetComponent<Text>();
		secondslefttext=status.transform.FindChild("seconds").GetComponent<Text>();
		timetext=status.transform.FindChild("time").GetComponent<Text>();
		secondsleftbar=status.transform.FindChild("secondsleftbar").GetComponent<Image>();
		timebar=status.transform.FindChild("timebar").GetComponent<Image>();


		// The pause panel's second child holds focus until the menu opens.
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (pause.transform.GetChild (1).gameObject);
		Cursor.visible = false;
		


		// Dropdown option i matches resolutions[i], and setresolution relies on that index.
		resolutions = Screen.resolutions;
		List<string> resolutionstring = new List<string> ();
		foreach (Resolution res in resolutions) {
			resolutionstring.Add(res.width + "x" + res.height);
		}

		List<string> qualities = new List<string> ();
		foreach (string str in QualitySettings.names) {
			qualities.Add(str);
		}

		settings.transform.FindChild ("d_resolution").GetComponent<Dropdown> ().AddOptions (resolutionstring);
		settings.transform.FindChild ("d_quality").GetComponent<Dropdown> ().AddOptions (qualities);
	}

	void Start(){
		if(Application.loadedLevelName=="customlevel")
		{
			// For the custom level, the due seconds come from the loader object. They are read in
			// Start, which runs after every Awake in the scene.
			dueseconds=GameObject.Find("loadlevel").GetComponent<clloader>().duelevelseconds;
			duetime=manager.duetime;
		}
	
	}
	public void setresolution()
	{
		// Always switches to fullscreen at the chosen size.
		Screen.SetResolution (resolutions [settings.transform.FindChild ("d_resolution").GetComponent<Dropdown> ().value].width, resolutions [settings.transform.FindChild ("d_resolution").GetComponent<Dropdown> ().value].height, true);
	}
	public void setfullscreen()
	{
		// The toggle applies at once and is stored as 1 or 0, which buttonsettings reads back.
		Screen.fullScreen = settings.transform.FindChild ("fullscreen").GetComponent<Toggle> ().isOn;
		if(settings.transform.FindChild ("fullscreen").GetComponent<Toggle> ().isOn)
		{
			PlayerPrefs.SetInt("fullscreen",1);
		}else
		{
			PlayerPrefs.SetInt("fullscreen",0);
		}

	}
	public void setquality()
	{
		
		QualitySettings.SetQualityLevel(settings.transform.FindChild ("d_quality").GetComponent<Dropdown> ().value);
		// The shader quality follows whatever level QualitySettings actually applied.
		manager.GetComponent<shaderlab> ().setshaderquality (QualitySettings.GetQualityLevel ());

	}
	
	void Update () 
	{
		// Pause keys are handled before the HUD is refreshed.
		pausecontroller();
		statusupdate ();
	}
	
	public void buttoncontinue()
	{
		unpausegame ();
		
	}

	public void buttonrestart()
	{
		// The level30 parts restart from level30, and the Manager object is destroyed first.
		if (Application.loadedLevelName == "level30.2" || Application.loadedLevelName == "level30.3") {
				Destroy (GameObject.Find ("Manager"));
				Application.LoadLevel ("level30");
		} else {
			
			Application.LoadLevel (Application.loadedLevel);
		}
		
		// Clears the static paused state and restores timeScale after the load is requested.
		unpausegame ();
	}

	public void buttonsettings()
	{
		settings.transform.FindChild("d_selectmusic").GetComponent<Dropdown>().Hide();
		settings.transform.FindChild("d_selectshader").GetComponent<Dropdown>().Hide();
		settings.transform.FindChild ("musicvolume").GetComponent<Slider> ().value = PlayerPrefs.GetFloat ("musicvolume");
		settings.transform.FindChild ("sfxvolume").GetComponent<Slider> ().value = PlayerPrefs.GetFloat ("sfxvolume");
		settings.transform.FindChild ("d_resolution").GetComponent<Dropdown>().captionText.text=Screen.width+"x"+Screen.height;
		settings.transform.FindChild ("d_quality").GetComponent<Dropdown>().captionText.text=QualitySettings.names[QualitySettings.GetQualityLevel()];
		
		
		// A missing key reads as 0 and unticks the toggle. Any value other than 0 or 1 leaves the
		// toggle as it was.
		if(PlayerPrefs.GetInt("enablesync")==1){
			settings.transform.FindChild("enablesync").GetComponent<Toggle>().isOn=true;
		}else if(PlayerPrefs.GetInt("enablesync")==0){
			settings.transform.FindChild("enablesync").GetComponent<Toggle>().isOn=false;
		}
		
		if(PlayerPrefs.GetInt("fullscreen")==1){
			settings.transform.FindChild("fullscreen").GetComponent<Toggle>().isOn=true;
		}else if(PlayerPrefs.GetInt("fullscreen")==0){
			settings.transform.FindChild("fullscreen").GetComponent<Toggle>().isOn=false;
		}
		
		statistics.SetActive (false);
		settings.SetActive (true);
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (settings.transform.FindChild("enablesync").gameObject);

	}

	public void buttonmainmenu()
	{
		if(Application.loadedLevelName=="level30.3"||Application.loadedLevelName=="level30.2"){
			Destroy (GameObject.Find("Manager"));
			Application.LoadLevel ("mainmenu");
		}else{
			Application.LoadLevel ("mainmenu");
		}
		
		unpausegame ();
	}
	
	
	public void buttonnextlevel()
	{
		// Loads the scene at the next build index.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	
	public void buttonquit()
	{
		Application.Quit ();

	}
	
	void pausecontroller()
	{
		// Escape or Start pauses, unless the game is already paused or the player has escaped. The
		// return stops the check below from unpausing on the same press.
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton7)) {
			if(!ispaused&&!escape.isescaped)
			{
				pausegame();
				return;
			}
		} 

		// Escape, Start or B closes the pause menu.
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.JoystickButton7)||Input.GetKeyDown(KeyCode.JoystickButton1)) {
			if(ispaused)
			{

				unpausegame();
			}
		}
	}

	private void pausegame()
	{
		settings.SetActive (false);
		statistics.SetActive (true);
		ispaused = true;
		pausemenu.SetActive(true);
		pausemenu.GetComponent<Animator>().Play("pausein");
		// Freezes scaled time, so Time.deltaTime is 0 and WaitForSeconds waits until unpausegame
		// sets the scale back to 1.
		Time.timeScale = 0;
		
		string[] controllers = Input.GetJoystickNames ();

		if(controllers.Length==0)
		{
			Cursor.visible=true;
		}
	
		// Sync is turned off while paused. unpausegame turns it back on only if the enablesync
		// preference is 1.
		GameObject.Find("musicmanager").GetComponent<musicsync>().enablesync=0;
		GameObject.Find("musicmanager").GetComponent<AudioSource>().Pause();	
		
		int minutes = Mathf.FloorToInt (duetime / 60F);
		int seconds = Mathf.FloorToInt (duetime - minutes * 60);
		string duetimestring = string.Format ("{0:00}:{1:00}", minutes, seconds);

		if (manager.thislevel < 10) {
			statistics.transform.FindChild ("level").GetComponent<Text> ().text = "Level : 0" + manager.thislevel;
		} else {
			statistics.transform.FindChild ("level").GetComponent<Text> ().text = "Level : " + manager.thislevel;
			
		}

		statistics.transform.FindChild ("statistic1").GetComponent<Text> ().text = "Rq seconds:" + dueseconds;
		statistics.transform.FindChild ("statistic2").GetComponent<Text> ().text = "Rq time:" + duetimestring;

		// Blur and a stronger vignette are added only under the Standard Shader; unpausegame
		// undoes both.
		if (GameObject.Find ("Manager").GetComponent<shaderlab> ().currentshader == "Standard Shader") {
			GameObject.Find("MainCamera").GetComponent<Blur>().iterations=3;
			GameObject.Find("MainCamera").GetComponent<Blur>().enabled=true;
			GameObject.Find ("MainCamera").GetComponent<VignetteAndChromaticAberration> ().intensity = 0.28f;
		}
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (pause.transform.GetChild (0).gameObject);
	}
	private void unpausegame()
	{
		// Settings are saved only if the settings panel is open when the game resumes.
		if (settings.active) {
			PlayerPrefs.SetFloat ("musicvolume", settings.transform.FindChild ("musicvolume").GetComponent<Slider> ().value);
			PlayerPrefs.SetFloat ("sfxvolume", settings.transform.FindChild ("sfxvolume").GetComponent<Slider> ().value);

			
			if(settings.transform.FindChild("enablesync").GetComponent<Toggle>().isOn)
			{
				PlayerPrefs.SetInt("enablesync",1);
			}else
			{
				PlayerPrefs.SetInt("enablesync",0);
			}
			GameObject.Find("musicmanager").GetComponent<musicsync>().setvolume();
		}
		ispaused = false;
		pausemenu.SetActive(false);
		Time.timeScale = 1;
		GameObject.Find("musicmanager").GetComponent<AudioSource>().UnPause();	
		if(PlayerPrefs.GetInt("enablesync")==1){
			GameObject.Find("musicmanager").GetComponent<musicsync>().enablesync=1;
		}
		Cursor.visible=false;
		if (GameObject.Find ("Manager").GetComponent<shaderlab> ().currentshader == "Standard Shader") {

			GameObject.Find("MainCamera").GetComponent<Blur>().enabled=false;
			GameObject.Find ("MainCamera").GetComponent<VignetteAndChromaticAberration> ().intensity = 0.2f;
		}
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (pause.transform.GetChild(2).gameObject);

	}
	
	private void statusupdate()
	{
		float time = manager.time;
		int minutes = Mathf.FloorToInt (time / 60F);
		int seconds = Mathf.FloorToInt (time - minutes * 60);
		string escapedtime = string.Format ("{0:00}:{1:00}", minutes, seconds);
		secondslefttext.text = manager.secondsleft.ToString();
		timetext.text = escapedtime;
		// Eases the bar 20% of the way each frame. For example, with the bar at 1.0 and 60 of 100
		// seconds left, it moves to 0.92.
		secondsleftbar.fillAmount = Mathf.Lerp (secondsleftbar.fillAmount, (float)manager.secondsleft / manager.levelseconds, 0.2f);
		// Drains as time nears duetime; for example, 30 of 120 seconds gives 0.75.
		timebar.fillAmount = 1 - time / duetime;

		// Turns red once more than dueseconds have been used. With 100 and 33, that means fewer
		// than 67 left. Nothing in this class sets the color back.
		if(manager.secondsleft<manager.levelseconds-dueseconds)
		{
			secondsleftbar.color=Color.red;
			secondslefttext.color=Color.red;
		}
		
		if (time > duetime) {
			timetext.color=Color.red;
		}
	}
	/// <summary>
	/// Shows a message for one second of scaled time, so the timer does not run while paused. It
	/// then hides the message and resets its text.
	/// </summary>
	private IEnumerator warn(string warn)
	{
		
		
		warntext.text=warn;
		warntext.gameObject.SetActive(true);
		yield return new WaitForSeconds(1);
		warntext.gameObject.SetActive(false);
		warntext.text="Sample Text";
	}

	public void died(string killedby){
		// Uses a lighter blur than the pause menu's three iterations.
		GameObject.Find ("MainCamera").GetComponent<Blur> ().iterations = 2;

		GameObject.Find ("MainCamera").GetComponent<Blur> ().enabled = true;
		fail.gameObject.SetActive (true);
		// The restarter on the fail canvas picks the header text from killedby.
		fail.GetComponent<restarter> ().dieded (killedby);
	}
}
