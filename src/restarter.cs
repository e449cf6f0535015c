/*
 * Shows the death screen's text and waits for input. Any key restarts the level; two presses of
 * escape or B return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;


public class restarter : MonoBehaviour {
	public Text headertext;
	public Text middletext;
	public Text subtext;
	int turnmenu;
	string[] controllers;

	/// <summary>
	/// Called by uicontroller.died with the killer's name. Disabling the parent's uicontroller
	/// stops pause input. Resetting turnmenu means each death needs two fresh presses to leave.
	/// </summary>
	public void dieded(string killer){
		controllers = Input.GetJoystickNames ();
		turnmenu = 0;
		transform.parent.GetComponent<uicontroller> ().enabled = false;
		// Integer Random.Range excludes its upper bound, so this is a coin flip. On 1, a chain of
		// rare headers runs; for example, Range(0,99)==1 is a 1 in 99 chance. The chain falls back
		// to you died.
		if(Random.Range(0,2)==1)
		{
			if(Random.Range(0,99)==1)
				headertext.text="you diedededed";
			else if(Random.Range(0,149)==1)
				headertext.text="dude, why u suck ?";
			else if(Random.Range(0,299)==1)
				headertext.text="sample text";
			else if(Random.Range(0,99)==1)
				headertext.text="lol";
			else if(Random.Range(0,19)==1)
				headertext.text="rip";
			else if(Random.Range(0,49)==1)
				headertext.text="wasted";
			else
				{headertext.text="you died";}

		}else if(GameObject.Find("Manager").GetComponent<manager>().secondsleft==0)
		{

			if(Random.Range(0,3)==1)
				headertext.text="no seconds, no progress";
			else if(Random.Range(0,3)==1)
				headertext.text="suicide ?";
			else
				headertext.text="next time be more frugal";

		}else if(GameObject.Find("Manager").GetComponent<manager>().time>GameObject.Find("Manager").GetComponent<manager>().duetime)
		{
			// Dying more than 30 seconds past the due time counts as not even close.
			if(GameObject.Find("Manager").GetComponent<manager>().time>GameObject.Find("Manager").GetComponent<manager>().duetime+30)
				headertext.text="not even close";
			else
				headertext.text="nvm, already timeout";

		}else if(killer=="acid")
		{
			headertext.text="tip:dont try to swim in acid";
		}else if(killer=="gate")
		{
			headertext.text="you crushed";
		}else{
			headertext.text="you died";
		}

		middletext.text="press any key to restart";

		// The hint names B when any joystick is reported and esc otherwise.
		if (controllers.Length > 0) {

		subtext.text="or B for main menu";
			
		} else {
			subtext.text="or esc for main menu";
		}
	}

	void Update(){
		// JoystickButton1 acts as B. The first press only asks for confirmation; a second press
		// loads the main menu.
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown(KeyCode.JoystickButton1)) {
			headertext.text="Are you sure ?";
			middletext.text="Press esc again to turn main menu";
			subtext.text="";
			turnmenu++;

			if(turnmenu>1){
				gameObject.SetActive(false);
				// In level30.2 and level30.3, the Manager object is destroyed before the main menu
				// loads.
				if(Application.loadedLevelName=="level30.3"||Application.loadedLevelName=="level30.2"){
					Destroy (GameObject.Find("Manager"));
					Application.LoadLevel ("mainmenu");
				}else{
					Application.LoadLevel ("mainmenu");
				}
			}
		}else if(Input.anyKeyDown){
			// Any other key restarts. The else keeps escape out of this branch. The level30 parts
			// restart from level30 itself.
			gameObject.SetActive(false);
			turnmenu=0;

			if(Application.loadedLevelName=="level30.2"||Application.loadedLevelName=="level30.3"){
				Destroy(GameObject.Find("Manager"));
				Application.LoadLevel("level30");
			}else{
		
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
}
