/*
 * Saves this button's label as the custom level name, then loads the customlevel scene.
 */
using UnityEngine;

public class customlevelbutton : MonoBehaviour {

	public void loadlevel(){
		PlayerPrefs.SetString ("customlevelname", transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
		Application.LoadLevel ("customlevel");
	}
}
