/*
 * Dialog for linking warps: getlines shows the target's id, or the next id to be assigned, and
 * fills a dropdown with the ids of black warps under "warps" that already have one; setline gives
 * the target an id if it lacks one, stores the chosen id as its destination, then hides the
 * dialog.
 */
using UnityEngine;

using System.Collections.Generic;//list 
using UnityEngine.UI;

public class warplinesmanager : MonoBehaviour {


	public GameObject target;
	Dropdown d_lines;
	/// <summary>
	/// Next id to hand out; starting at 1 keeps 0 free to mean unassigned.
	/// </summary>
	int idorder=1;

	void Awake(){	
		d_lines =transform.FindChild ("d_connectto").GetComponent<Dropdown> ();
	}

	public void getlines(){

		if (target.GetComponent<warpline> ().id != 0) {
			transform.FindChild ("t_id").GetComponent<Text> ().text = "id:" + target.GetComponent<warpline> ().id;
		} else {
			transform.FindChild ("t_id").GetComponent<Text> ().text = "id:" + idorder;
		}
		List<string> m_DropOptions = new List<string> ();
		d_lines.ClearOptions ();
		for (int i = 0; i< (GameObject.Find("warps").transform.childCount); i++) {
			if ((GameObject.Find ("warps").transform.GetChild (i). GetComponent<lecolormanager> ().color=="black") && (GameObject.Find ("warps").transform.GetChild (i). GetComponent<warpline> ().id!=0)) {
				m_DropOptions.Add (GameObject.Find ("warps").transform.GetChild (i). GetComponent<warpline> ().id.ToString());
			}
		}
		d_lines.AddOptions (m_DropOptions);
		d_lines.Select ();

	
	}

	public void setline(){
		if (target.GetComponent<warpline> ().id == 0) {
			target.GetComponent<warpline> ().id = idorder;
			idorder++;
		} 
	
		if (d_lines.options.Count > 0) {
			// Option texts are ids written by getlines, so parsing one yields the destination;
			// with no options the target's link stays unchanged.
			target.GetComponent<warpline> ().to = int.Parse (d_lines.options [d_lines.value].text);
		}
		this.gameObject.SetActive (false);
	}

	public void bcancel(){
		this.gameObject.SetActive (false);
	}

}
