/*
 * Color-choice dialog for a placed object. Each time it is shown, it re-enables the ten color
 * buttons under timerdialog, then disables any color already held by an object under timers, so
 * that color can't be picked again here. Each color handler passes its name to the target's
 * lecolormanager.setcolor and hides the dialog. cancel also hides it, but first destroys the
 * target if its color is still empty. target must be assigned before any handler or cancel runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class lecolordialog : MonoBehaviour {

	public GameObject target;

	/// <summary>
	/// Runs on every showing, so the button states follow the current timers rather than an earlier
	/// showing.
	/// </summary>
	void OnEnable(){
		// All ten buttons are reset first, so a color freed since the last showing becomes
		// selectable again.
		transform.FindChild ("timerdialog").FindChild ("red").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("magenta").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("blue").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("cyan").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("green").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("yellow").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("orange").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("brown").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("skin").GetComponent<Button>().interactable = true;
		transform.FindChild ("timerdialog").FindChild ("pink").GetComponent<Button>().interactable = true;
		// Each timer disables at most the one button matching its color. A color outside these ten
		// names disables none.
		for(int i=0;i<GameObject.Find("timers").transform.GetChildCount();i++){
			if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "red"){
				transform.FindChild ("timerdialog").FindChild ("red").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "magenta"){
				transform.FindChild ("timerdialog").FindChild ("magenta").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "blue"){
				transform.FindChild ("timerdialog").FindChild ("blue").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "cyan"){
				transform.FindChild ("timerdialog").FindChild ("cyan").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "green"){
				transform.FindChild ("timerdialog").FindChild ("green").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "yellow"){
				transform.FindChild ("timerdialog").FindChild ("yellow").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "orange"){
				transform.FindChild ("timerdialog").FindChild ("orange").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "brown"){
				transform.FindChild ("timerdialog").FindChild ("brown").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "skin"){
				transform.FindChild ("timerdialog").FindChild ("skin").GetComponent<Button>().interactable = false;
			}else if(GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "pink"){
				transform.FindChild ("timerdialog").FindChild ("pink").GetComponent<Button>().interactable = false;
			}
		}
	}

	/// <summary>
	/// The ten handlers differ only in the name passed. Each name must equal the one OnEnable
	/// compares for that button, or a used color would stay selectable.
	/// </summary>
	public void red () {
		target.GetComponent<lecolormanager> ().setcolor ("red");
		this.gameObject.SetActive (false);
	}

	public void magenta () {
		target.GetComponent<lecolormanager> ().setcolor ("magenta");
		this.gameObject.SetActive (false);
	}

	public void blue () {
		target.GetComponent<lecolormanager> ().setcolor ("blue");
		this.gameObject.SetActive (false);
	}

	public void cyan () {
		target.GetComponent<lecolormanager> ().setcolor ("cyan");
		this.gameObject.SetActive (false);
	}

	public void green () {
		target.GetComponent<lecolormanager> ().setcolor ("green");
		this.gameObject.SetActive (false);
	}

	public void yellow () {
		target.GetComponent<lecolormanager> ().setcolor ("yellow");
		this.gameObject.SetActive (false);
	}

	public void orange () {
		target.GetComponent<lecolormanager> ().setcolor ("orange");
		this.gameObject.SetActive (false);
	}
	public void brown () {
		target.GetComponent<lecolormanager> ().setcolor ("brown");
		this.gameObject.SetActive (false);
	}
	public void skin () {
		target.GetComponent<lecolormanager> ().setcolor ("skin");
		this.gameObject.SetActive (false);
	}
	public void pink () {
		target.GetComponent<lecolormanager> ().setcolor ("pink");
		this.gameObject.SetActive (false);
	}
	public void cancel(){
		// A target whose color is still empty is destroyed instead of being left without a color.
		if(target.GetComponent<lecolormanager>().color == string.Empty){
			Destroy(target);
		}
		this.gameObject.SetActive (false);
	}
}
