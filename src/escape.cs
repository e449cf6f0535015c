/*
 * Fades a full-screen white image out when the level starts and back in when the player escapes,
 * and fills the results panel. Update drives both fades from one shared timer, currentLerpTime.
 * The escaped method is called from elsewhere; it sets isescaped to start the second fade, then
 * reads seconds and time from the sibling manager component to fill the panel's texts and check
 * marks. Built-in levels also save progress and pick which button gets focus. The custom level
 * takes its seconds target and title from the loader object instead.
 */
using UnityEngine;
using UnityEngine.UI;
public class escape : MonoBehaviour
{
	/// <summary>
	/// Seconds into the current fade, capped at lerpTime. Both fades in Update share it.
	/// </summary>
	private float currentLerpTime;
	/// <summary>
	/// True from scene start until the opening fade reaches zero alpha.
	/// </summary>
	private bool startfadein = true;
	private float lerpTime = 1f;
	public bool isescaped;
	public GameObject escapedui;
	public Image whiteout;
	Color white = new Color (255,255,255,1);
	Color zerowhite = new Color (255, 255, 255, 0);
	Color halfwhite = new Color (255, 255, 255, 1);
	public Sprite check;
	manager manager;
	void Awake ()
	{
		// The image starts fully covering the screen, so the opening fade in Update has something
		// to clear.
		whiteout.color = white;
		// The manager component must sit on this same GameObject, because escaped reads every
		// level figure from it.
		manager=gameObject.GetComponent<manager>();
	}




	

	void Update ()
	{

		if (startfadein) {
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
			}
			float lerp = currentLerpTime / lerpTime;
			// Smootherstep curve 6t^5 - 15t^4 + 10t^3. For example, t = 0.5 gives 0.5 and t = 0.25
			// gives about 0.10, so the fade starts and ends gently. Each frame it lerps from the
			// current color rather than a fixed start color, so the fade runs ahead of the curve
			// itself.
			lerp = lerp * lerp * lerp * (lerp * (6f * lerp - 15f) + 10f);

			whiteout.color = Color.Lerp (whiteout.color, zerowhite, lerp);

			// Once alpha reads zero, the opening fade stops. The timer goes back to 0 so the
			// escape fade starts its curve from the beginning.
			if (whiteout.color.a == 0)
			{
				startfadein = false;
				currentLerpTime=0;
			}
		}

		// Runs every frame once escaped has been called. It keeps lerping toward halfwhite and
		// resets the timer whenever alpha reads 1.
		if (isescaped) {
			
			currentLerpTime += Time.deltaTime;
			if (currentLerpTime > lerpTime) {
				currentLerpTime = lerpTime;
			}
			float lerp = currentLerpTime / lerpTime;
			lerp = lerp * lerp * lerp * (lerp * (6f * lerp - 15f) + 10f);

			whiteout.color = Color.Lerp (whiteout.color, halfwhite, lerp);

			if (whiteout.color.a == 1)
			{
				currentLerpTime=0;
			}
		}
	}









	/// <summary>
	/// Called when the player reaches the exit. Both branches compute the same figures. The
	/// custom-level branch takes its seconds target from the loader, saves nothing and always
	/// disables the next-level button.
	/// </summary>
	public void escaped()
	{

		if (Application.loadedLevelName != "customlevel") {
			isescaped = true;
			
			int secondsleft = manager.secondsleft;
			float time = manager.time;
	
			// Integer division, so 100 level seconds gives a target of 33 used seconds.
			int dueseconds = manager.levelseconds/3;
			// This counts seconds spent, not seconds left. With 100 level seconds and 70 left it
			// gives 30, which meets a 33 target.
			int escapedseconds = manager.levelseconds-secondsleft;
			float duetime = manager.duetime;
			int thislevel = manager.thislevel;
			
			// Splits elapsed time into mm:ss. For example, 125.7 gives 2 minutes and floor(5.7) =
			// 5 seconds, shown as 02:05.
			int minutes = Mathf.FloorToInt (time / 60F);
			int seconds = Mathf.FloorToInt (time - minutes * 60);
			string escapedtime = string.Format ("{0:00}:{1:00}", minutes, seconds);
			
			int minutes2 = Mathf.FloorToInt (duetime / 60F);
			int seconds2 = Mathf.FloorToInt (duetime - minutes2 * 60);
			string duetime2 = string.Format ("{0:00}:{1:00}", minutes2, seconds2);
			
			escapedui.transform.FindChild ("escapedseconds").GetComponent<Text> ().text = escapedseconds.ToString ();
			escapedui.transform.FindChild ("escapedtime").GetComponent<Text> ().text = escapedtime;
			
			escapedui.transform.FindChild ("dueescapedseconds").GetComponent<Text> ().text = dueseconds.ToString ();
			escapedui.transform.FindChild ("dueelapsedtime").GetComponent<Text> ().text = duetime2;
			
			// Pads single-digit levels, so level 7 reads Level 07 Completed!.
			if (thislevel < 10) {
				escapedui.transform.FindChild ("levelcompleted").GetComponent<Text> ().text = "Level 0" + thislevel + " Completed!";
			} else {
				escapedui.transform.FindChild ("levelcompleted").GetComponent<Text> ().text = "Level " + thislevel + " Completed!";
			}
			
			if (escapedseconds <= dueseconds) {
				escapedui.transform.FindChild ("secondscompleted").GetComponent<Image> ().sprite = check;
			}
			
			
			// Only a time strictly under the due time earns the check; an equal time does not.
			if (time < duetime) {
				escapedui.transform.FindChild ("timecompleted").GetComponent<Image> ().sprite = check;
			} 
			escapedui.gameObject.SetActive (true);
			
			
			// Progress is saved only when training mode is off.
			if (!GetComponent<trainingmode> ().training) {
				manager.GetComponent<profilemanager> ().savedata (thislevel);
			}
			// Level 30 always takes the else branch, with the next button disabled and GG shown.
			if (manager.thislevel != 30) {
				// Next level gets focus when the next locked level is beyond this scene's build
				// index, when getnextlockedlevel returns 0, or in level1 and level2. Otherwise
				// restart gets focus, next is disabled and the unlock hint appears.
				if (GameObject.Find ("Manager").GetComponent<levelcontroller> ().getnextlockedlevel () > Application.loadedLevel || 
				    GameObject.Find ("Manager").GetComponent<levelcontroller> ().getnextlockedlevel () == 0 || 
				    Application.loadedLevelName == "level1" ||
				    Application.loadedLevelName == "level2") {
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (escapedui.transform.FindChild ("nextlevel").gameObject);
				} else {
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (escapedui.transform.FindChild ("restartlevel").gameObject);
					escapedui.transform.FindChild ("nextlevel").GetComponent<Button> ().interactable = false;
					escapedui.transform.FindChild ("tounlocknextlevel").gameObject.SetActive (true);
					// In training mode the hint text is replaced, because savedata was skipped
					// above.
					if (GetComponent<trainingmode> ().training) {
						escapedui.transform.FindChild ("tounlocknextlevel").GetComponent<Text> ().text = "Training mode enabled, no data saved.";
					}
				}
			} else {
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (escapedui.transform.FindChild ("restartlevel").gameObject);
				escapedui.transform.FindChild ("nextlevel").GetComponent<Button> ().interactable = false;
				escapedui.transform.FindChild ("tounlocknextlevel").GetComponent<Text> ().text = "GG";
				escapedui.transform.FindChild ("tounlocknextlevel").gameObject.SetActive (true);

			}
			// The mouse cursor is shown only when no joystick names are reported.
			string[] controllers = Input.GetJoystickNames ();
			if (controllers.Length == 0) {
				Cursor.visible = true;
			}
		} else {

			// Every completed custom level unlocks the workshop achievement.
			GetComponent<SteamStatsAndAchievements>().unlockachievement("ACH_BEAT_A_WORKSHOP_LEVEL");


			isescaped=true;
			int secondsleft = manager.secondsleft;
			float time = manager.time;
			
			// The seconds target comes from the custom level loader, not from levelseconds / 3.
			int dueseconds = GameObject.Find ("loadlevel").GetComponent<clloader> ().duelevelseconds;
			int escapedseconds = manager.levelseconds-secondsleft;
			float duetime = manager.duetime;
			int thislevel = manager.thislevel;
			
			int minutes = Mathf.FloorToInt (time / 60F);
			int seconds = Mathf.FloorToInt (time - minutes * 60);
			string escapedtime = string.Format ("{0:00}:{1:00}", minutes, seconds);
			
			int minutes2 = Mathf.FloorToInt (duetime / 60F);
			int seconds2 = Mathf.FloorToInt (duetime - minutes2 * 60);
			string duetime2 = string.Format ("{0:00}:{1:00}", minutes2, seconds2);
			
			escapedui.transform.FindChild ("escapedseconds").GetComponent<Text> ().text = escapedseconds.ToString ();
			escapedui.transform.FindChild ("escapedtime").GetComponent<Text> ().text = escapedtime;
			
			escapedui.transform.FindChild ("dueescapedseconds").GetComponent<Text> ().text = dueseconds.ToString ();
			escapedui.transform.FindChild ("dueelapsedtime").GetComponent<Text> ().text = duetime2;

			// The header shows the custom level's title in place of a level number.
			escapedui.transform.FindChild ("levelcompleted").GetComponent<Text> ().text = "Custom level: " + GameObject.Find ("loadlevel").GetComponent<clloader> ().title + " Completed!";

			
			
			if (escapedseconds <= dueseconds) {
				escapedui.transform.FindChild ("secondscompleted").GetComponent<Image> ().sprite = check;
			}
			
			
			if (time < duetime) {
				escapedui.transform.FindChild ("timecompleted").GetComponent<Image> ().sprite = check;
			} 
			escapedui.gameObject.SetActive (true);
			// There is no next level here, so restart gets focus.
			escapedui.transform.FindChild ("nextlevel").GetComponent<Button> ().interactable = false;
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject (escapedui.transform.FindChild ("restartlevel").gameObject);
			string[] controllers = Input.GetJoystickNames ();
			if (controllers.Length == 0) {
				Cursor.visible = true;
			}
		}


	}
}
