/*
 * Runs a dialog that shows a coil object's id and lets the user pick another coil's id to connect
 * it to. getlines labels the target's id and fills a dropdown with every non-zero id found under
 * the coils object. bok and bcancel then hide the dialog, first giving the target the next number
 * from idorder if its id is still 0. target must be set before getlines runs, because getlines
 * reads it straight away.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class coillinesmanager : MonoBehaviour {

	public GameObject target;

	private Dropdown d_lines;
	/// <summary>
	/// Next id to hand out. It starts at 1 so that 0 can mean unassigned, and it rises by one per
	/// assignment.
	/// </summary>
	private int idorder=1;

	// Use this for initialization
	private void Awake () {
		 d_lines = transform.FindChild("d_connectto").GetComponent<Dropdown>();
	}

	public void getlines(){
		//id
		if(target.GetComponent<coilline>().id != 0){
			transform.FindChild("t_id").GetComponent<Text>().text = "id:"+target.GetComponent<coilline>().id;
		}
		else{
			// An unassigned target is shown with the id it will receive when the dialog is
			// confirmed or cancelled.
			transform.FindChild("t_id").GetComponent<Text>().text = "id:"+idorder;
		}
		//connect to 
		List<string> toselect = new List<string>();
		d_lines.ClearOptions();
		for(int i=0;i<GameObject.Find("coils").transform.childCount;i++){
			if(GameObject.Find("coils").transform.GetChild(i).name=="ss(Clone)"){
				if(GameObject.Find("coils").transform.GetChild(i).GetComponent<coilline>().id!=0)
					toselect.Add(GameObject.Find("coils").transform.GetChild(i).GetComponent<coilline>().id.ToString());
			}else{
				if(GameObject.Find("coils").transform.GetChild(i).GetComponent<coilline>().id!=0)
					toselect.Add(GameObject.Find("coils").transform.GetChild(i).GetComponent<coilline>().id.ToString());
			}
		}
		d_lines.AddOptions(toselect);

		//selected first item
		d_lines.Select();
	}

	public void bok(){
		if(target.GetComponent<coilline>().id==0){
			target.GetComponent<coilline>().id = idorder;
			idorder +=1;
		}
		// When no coil has an id yet the list is empty, so to is left unchanged.
		if(d_lines.options.Count >0){
			// Options are built only from int ids, so the selected text parses back to an id.
			target.GetComponent<coilline>().to = int.Parse(d_lines.options[d_lines.value].text);
		}
		this.gameObject.SetActive (false);
	}
	public void bcancel(){
		// Cancelling still assigns an id, so a coil never leaves this dialog with id 0.
		if(target.GetComponent<coilline>().id==0){
			target.GetComponent<coilline>().id = idorder;
			idorder +=1;
		}
		this.gameObject.SetActive (false);
	}
}
