/*
 * Shows a key selector while the camcontrol axis is held, provided the selector is allowed, the
 * game is not paused and the controllerinput panel is not open. While it is shown, time runs at
 * 0.1, and under the "Standard Shader" the camera blur is enabled and the vignette made stronger.
 * The right stick angle picks one of four images to enlarge and show fully opaque. The others go
 * back to scale 1 with a half-transparent colour, or a dark translucent colour when keymanager
 * reports their key as not held. Pausing hides the selector and stops time, and letting go of the
 * axis restores normal time and effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class controllerkeyinput : MonoBehaviour {
	public GameObject keyinput;
	public Image white;
	public Image red,green,blue;
	/// <summary>
	/// Starts false, so the selector cannot open until this is set true.
	/// </summary>
	public bool actable = false;
	// Update is called once per frame
	void Update () {

	controllerinputt();

	}
	void controllerinputt(){
		if (actable && Input.GetAxis ("camcontrol") > 0 && !uicontroller.ispaused && !GameObject.Find("Manager").transform.GetChild(0).FindChild("controllerinput").gameObject.active){
			// Keys that are not held are darkened as soon as the selector opens, before any stick
			// direction is read.
			if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key1) {
				red.color = new Color32 (0, 0, 0, 200);
			} 

			if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key2) {
				green.color = new Color32 (0, 0, 0, 200);
			} 

			if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key3) {
				blue.color = new Color32 (0, 0, 0, 200);
			}
			
			keyinput.gameObject.SetActive(true);
			// Time is slowed to 0.1 rather than stopped, so play keeps moving slowly behind the
			// selector.
			Time.timeScale = 0.1f;
			// The blur and vignette changes are tied to this shader name, and the restore branch
			// below checks the same name.
			if(GameObject.Find("Manager").GetComponent<shaderlab>().currentshader == "Standard Shader")
			{
				GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().iterations = 3;
				GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
				GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = 0.28f;
			}
			float xAxisValue = Input.GetAxis("rightstickx");
		    float zAxisValue =  Input.GetAxis("rightsticky");
			// A centred stick skips the angle bands and takes the reset branch at the end.
			if (xAxisValue != 0 || zAxisValue!=0){
		        // Atan2 returns degrees in the range -180 to 180. For example, stick (0, -1) gives
		        // -90 and selects green, (1, 0) gives 0 and selects blue, (0, 1) gives 90 and
		        // selects white, and (-1, 0) gives 180 and selects red.
		        float closestAngle = Mathf.Atan2(zAxisValue, xAxisValue)*(180.0f/Mathf.PI);
				// The bands meet or overlap at their edges (-45/-44, 44, 134), so the first
				// matching branch wins.
				if (closestAngle >= -135 && closestAngle <= -44) {
					// The chosen image is enlarged slightly and drawn at full alpha. Every branch
					// then resets the other three to scale 1 and dims them.
					green.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
					green.GetComponent<Image>().color = new Color32 (0, 255, 0, 255);
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key1) {
						red.color = new Color32 (0, 0, 0, 200);
					} else {
						red.GetComponent<Image>().color = new Color32 (255, 0, 0, 128);
					}
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key3) {
						blue.color = new Color32 (0, 0, 0, 200);
					} else {
						blue.GetComponent<Image>().color = new Color32 (0, 0, 255, 128);
					}
					blue.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					white.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					white.GetComponent<Image>().color = new Color32 (255, 255, 255, 128);
					red.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				} else if (closestAngle >= -45 && closestAngle <= 44) {
					blue.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
					blue.GetComponent<Image> ().color = new Color32 (0, 0, 255, 255);
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key1) {
						red.color = new Color32 (0, 0, 0, 200);
					} else {
						red.GetComponent<Image>().color = new Color32 (255, 0, 0, 128);
					}
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key2) {
						green.color = new Color32 (0, 0, 0, 200);
					} else {
						green.GetComponent<Image>().color = new Color32 (0, 255, 0, 128);
					}
					green.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					white.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					white.GetComponent<Image>().color = new Color32 (255, 255, 255, 128);
					red.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				} else if (closestAngle > 44 && closestAngle <= 134) {
					white.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
					white.GetComponent<Image>().color = Color.white;
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key1) {
						red.color = new Color32 (0, 0, 0, 200);
					} else {
						red.GetComponent<Image>().color = new Color32 (255, 0, 0, 128);
					}
						
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key2) {
						green.color = new Color32 (0, 0, 0, 200);
					} else {
						green.GetComponent<Image>().color = new Color32 (0, 255, 0, 128);
					}
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key3) {
						blue.color = new Color32 (0, 0, 0, 200);
					} else {
						blue.GetComponent<Image>().color = new Color32 (0, 0, 255, 128);
					}
				blue.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				green.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				red.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				} else if ((closestAngle >= 134) || (closestAngle <= -134)) {
					red.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
					red.GetComponent<Image>().color = new Color32 (255, 0, 0, 255);
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key2) {
						green.color = new Color32 (0, 0, 0, 200);
					} else {
						green.GetComponent<Image>().color = new Color32 (0, 255, 0, 128);
					}
						
					if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key3) {
						blue.color = new Color32 (0, 0, 0, 200);
					} else {
						blue.GetComponent<Image>().color = new Color32 (0, 0, 255, 128);
					}
						
					blue.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					green.rectTransform.localScale = new Vector3(1f, 1f, 1f);
					white.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				white.GetComponent<Image>().color = new Color32 (255, 255, 255, 128);
				}
					
			} else {
				// With no stick input, nothing is highlighted, and every image falls back to
				// dimmed or darkened at scale 1.
				if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key1) {
					red.color = new Color32 (0, 0, 0, 200);
				} else {
					red.GetComponent<Image>().color = new Color32 (255, 0, 0, 128);
				}
					
				if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key2) {
					green.color = new Color32 (0, 0, 0, 200);
				} else {
					green.GetComponent<Image>().color = new Color32 (0, 255, 0, 128);
				}
				if (!GameObject.Find ("Manager").GetComponent<keymanager> ().key3) {
					blue.color = new Color32 (0, 0, 0, 200);
				} else {
					blue.GetComponent<Image>().color = new Color32 (0, 0, 255, 128);
				}
				blue.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				green.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				white.rectTransform.localScale = new Vector3(1f, 1f, 1f);
				white.GetComponent<Image>().color = new Color32 (255, 255, 255, 128);
				red.rectTransform.localScale = new Vector3(1f, 1f, 1f);
			}	
			
		} else if(uicontroller.ispaused){
			// This runs every frame while paused, holding timeScale at 0 and keeping the selector
			// hidden even if the axis is still held.
			keyinput.gameObject.SetActive(false);
			Time.timeScale = 0f;
		} else if(!actable || Input.GetAxis("camcontrol") == 0) {
			// Paused or with the controllerinput panel open, nothing is restored here, so those
			// screens keep their own timeScale. Otherwise time goes back to 1 each frame.
			if(!uicontroller.ispaused && !GameObject.Find("Manager").transform.GetChild(0).FindChild("controllerinput").gameObject.active)
			{
				keyinput.gameObject.SetActive(false);
				Time.timeScale = 1f;
				if(GameObject.Find("Manager").GetComponent<shaderlab>().currentshader == "Standard Shader")
				{
					// Only the blur's enabled flag and the vignette intensity are put back. The
					// iteration count set on opening stays at 3.
					GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
					GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = 0.2f;
				}
			}
		}
	}
}
