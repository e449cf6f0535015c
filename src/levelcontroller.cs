/*
 * Counts finished tasks across 30 levels, three per level (completion, seconds bonus, time bonus),
 * and unlocks levels by that count: the first three are always open and level i needs at least i*2
 * tasks. Start applies this to the main menu's buttons and hint text; getnextlockedlevel
 * recomputes it for other callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelcontroller : MonoBehaviour {

	private profilemanager profilemanager;
	private int taskcompleted;
	private int nextunlock;
	bool firstlocked;
	

	void Start(){
		profilemanager = GameObject.Find ("Manager").GetComponent<profilemanager> ();
		if (Application.loadedLevelName == "mainmenu") {
						for (int i = 0; i < 30; i++) {
								if (profilemanager.outdata.completed [i])
										taskcompleted++;
								if (profilemanager.outdata.secondsbonus [i])
										taskcompleted++;
								if (profilemanager.outdata.timebonus [i])
										taskcompleted++;
						}
						for (int i = 0; i < 30; i++) {
							if (i < 3) {
									transform.GetChild (i).GetComponent<Button> ().interactable = true;
								} else {
			
									// Example: 7 tasks opens level 3 (needs 6) but not level 4
									// (needs 8), which becomes nextunlock.
									if (taskcompleted >= i * 2)
											transform.GetChild (i).GetComponent<Button> ().interactable = true;
									else {
				                            if(!firstlocked)
												nextunlock = i;
												firstlocked = true;
									}
								}
						}
						// Tasks still missing for the first locked level; in the example 4*2-7 = 1
						// picks the singular message. With nothing locked nextunlock stays 0 and
						// the result is zero or negative.
						int togetnext = nextunlock * 2 - taskcompleted;
						if (togetnext == 1)
								transform.FindChild ("tounlock").GetComponent<Text> ().text = "You have to complete " + togetnext + " more task to unlock next level.";
						else if (togetnext <= 0)
								transform.FindChild ("tounlock").GetComponent<Text> ().text = "You have unlocked all levels!";
						else
								transform.FindChild ("tounlock").GetComponent<Text> ().text = "You have to complete " + togetnext + " more tasks to unlock next level.";
				}
	}

	/// <summary>
	/// Counts the tasks afresh on each call; levels 0-2 are always open, as in the menu.
	/// </summary>
	public int getnextlockedlevel(){
		profilemanager = GameObject.Find ("Manager").GetComponent<profilemanager> ();
		taskcompleted = 0;
		nextunlock = 0;
		firstlocked = false;
		for (int i = 0; i < 30; i++) {
			if (profilemanager.outdata.completed [i])
				taskcompleted++;
			if (profilemanager.outdata.secondsbonus [i])
				taskcompleted++;
			if (profilemanager.outdata.timebonus [i])
				taskcompleted++;
		}
		for (int i = 3; i < 30; i++) {
			if (taskcompleted < i * 2){
				if(!firstlocked)
					nextunlock = i;
				firstlocked = true;
			}
		}

		// Returns 0 when every level is open.
		return nextunlock;
	}
}
