/*
 * Builds a scrolling list with one button for each .at file found under the user's Documents in
 * TortaRio\TimeinTime\customlevels, including subfolders. Each button is labelled with the file
 * name without its extension. Awake sizes the content to 30 units per level and places the buttons
 * top to bottom in 30-unit steps, cloning the buttonprefab template.
 */
using UnityEngine;
using System.IO; 
using UnityEngine.UI;

public class getcustomlevels : MonoBehaviour {

	private string[] customlevels;
	public Button buttonprefab;
	public GameObject content;
	private Vector3 nextbuttonpos;


	// Use this for initialization
	void Awake () {
		string folderpath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments);
		string customlevelfolderpath = folderpath + "\\TortaRio\\TimeinTime\\customlevels";
		customlevels = System.IO.Directory.GetFiles (customlevelfolderpath,"*.at", System.IO.SearchOption.AllDirectories);
		//scrollarea
		content.GetComponent<RectTransform> ().sizeDelta = new Vector2 (content.GetComponent<RectTransform> ().sizeDelta.x, customlevels.Length*30);
		content.GetComponent<RectTransform>().localPosition = new Vector3(0,291.5f,0);
		// The n*15 terms cancel, so the first button always sits at y = -15. For example, 4 levels
		// give 60 - 15 - 60 = -15.
		nextbuttonpos = new Vector3 (0,content.GetComponent<RectTransform> ().sizeDelta.y/2f - 15 - customlevels.Length*15 ,0);

		if (customlevels.Length != 0) {
			for (int i = 0; i < customlevels.Length; i++) {
				Button obj = Instantiate (buttonprefab, nextbuttonpos, Quaternion.identity) as Button;
				obj.transform.SetParent (content.transform);
				obj.transform.localScale = new Vector3 (1, 1, 1);
				obj.transform.GetChild (0).gameObject.GetComponent<UnityEngine.UI.Text> ().text = Path.GetFileNameWithoutExtension (customlevels [i]);
				// Set again after parenting, because SetParent keeps the world position and so
				// shifts the local one.
				obj.transform.localPosition = nextbuttonpos;

				nextbuttonpos.y -= 30;
			}
			// The template is hidden only when at least one level was listed.
			buttonprefab.gameObject.SetActive (false);
		} else {
			Debug.Log ("no level found.");
		}
	}
}
