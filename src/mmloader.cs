/*
 * Loads the main menu in the background, holding activation until the AT-38 animation reaches its
 * ready state and the whiteout image has faded fully in. Shadow projection is CloseFit while
 * loading and back to StableFit just before the menu activates.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class mmloader : MonoBehaviour {

	
	public Image whiteout;
	private float currentLerpTime;
	private float lerpTime = 1f;
	Color white = new Color(255f,255f,255f,1f);
	Color zerowhite = new Color(255f,255f,255f,0f);
	Color halfwhite = new Color(255f,255f,255f,1f);
	private bool startfadein;
		private AsyncOperation async;

	void Awake(){
		QualitySettings.shadowProjection = ShadowProjection.CloseFit;
	}
			
	
	void Start () {
		StartCoroutine (LoadNewScene ());
		
	}
	void Update(){
		if (startfadein) {
				currentLerpTime += Time.deltaTime;
				if (currentLerpTime > lerpTime) {
						currentLerpTime = lerpTime;
				}
				float perc = currentLerpTime / lerpTime;
				// Smootherstep 6t^5 - 15t^4 + 10t^3: eases in and out, with 0.5 mapping to 0.5.
				perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
				whiteout.color = Color.Lerp (whiteout.color, halfwhite, perc);
				if (whiteout.color.a == 1f) {
						currentLerpTime = 0f;
				}
		}
	}
	

	
	IEnumerator LoadNewScene() {
		yield return new WaitForSeconds (1f);
		
		// Start an asynchronous operation to load the main menu scene.
		async = Application.LoadLevelAsync ("mainmenu");
		// With activation held, progress stops at 0.9, which the loop below waits for.
		async.allowSceneActivation = false;
		// While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
		while (async.progress < 0.9f) {
			
			yield return null;
		}
		GameObject.Find("AT-38").GetComponent<Animator>().Play("loadersceneatdown");
		startfadein = true;
		// Both the animator state and a fully white image are required before the scene may
		// activate.
		while (!GameObject.Find("AT-38").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("loaderscenereadytoload") || whiteout.color != white) {
			
			yield return null;
		}
		
		QualitySettings.shadowProjection = ShadowProjection.StableFit;
		
		async.allowSceneActivation = true;

	}
	
}
