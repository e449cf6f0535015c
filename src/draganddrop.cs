/*
 * Moves and configures a placed editor object through a child handle whose parent is the object
 * itself. While dragging, the parent follows the mouse on a 0.125 grid. When the left button is
 * released, some object types open a follow-up dialog. Update acts only while leveleditor's
 * iseditoractive is set and no selecttimercolordialog object exists. MouseDown restarts dragging,
 * or on a right click destroys the parent. isdragging starts true, so a freshly created object
 * follows the mouse at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class draganddrop : MonoBehaviour {
	
	private Camera mcamera;
	/// <summary>
	/// Starts true so a newly instantiated object is carried by the mouse until the first release.
	/// </summary>
	private bool isdragging = true;

	// Use this for initialization
	void Start () {
		mcamera = GameObject.Find ("editorcamera").GetComponent<Camera> ();
	}

	// Update is called once per frame
	void Update () {
		if (GameObject.Find ("leveleditormanager").GetComponent<leveleditor> ().iseditoractive && !GameObject.Find("selecttimercolordialog")) {
			if (isdragging) {
				Vector3 mousePos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0);
				Vector3 objPos = mcamera.ScreenToWorldPoint (mousePos);
				// Snaps to multiples of 0.125 by flooring after a quarter-step shift. For example,
				// x = 1.20 gives 9.6, plus 0.25 is 9.85, floored to 9, which is 1.125.
				objPos.x = Mathf.Floor(objPos.x/0.125f + 0.25f) * 0.125f;
				objPos.y = Mathf.Floor(objPos.y/0.125f+ 0.25f) * 0.125f;
				// Timers and keytimers stay at z 0.5 to match createobject, texts at 0.6, and
				// everything else at 0.
				if(transform.parent.name=="timer(Clone)" || transform.parent.name=="keytimer(Clone)"){
					objPos.z = 0.5f;
				}
				else if(transform.parent.name=="text(Clone)"){
					objPos.z = 0.6f;
				}
				else{
					objPos.z = 0;
				}
				transform.parent.position = objPos;
			}

			if (Input.GetMouseButtonUp (0)) {
				// On release after a drag, these types call activepallet on their lecolormanager
				// to open the color choice.
				if (transform.parent.name == "timer(Clone)" || transform.parent.name == "boost_right(Clone)" || transform.parent.name == "boost_left(Clone)" 
					|| transform.parent.name == "floater(Clone)" || transform.parent.name == "gate(Clone)" 
					|| transform.parent.name == "mp_-30(Clone)" || transform.parent.name == "mp_0-3(Clone)" || transform.parent.name == "mp_03(Clone)" || transform.parent.name == "mp_30(Clone)" 
					|| transform.parent.name == "ms_-30(Clone)" || transform.parent.name == "ms_0-3(Clone)" || transform.parent.name == "ms_03(Clone)" || transform.parent.name == "ms_30(Clone)" 
					|| transform.parent.name == "ph_-30(Clone)" || transform.parent.name == "ph_0-3(Clone)" || transform.parent.name == "ph_03(Clone)" || transform.parent.name == "ph_30(Clone)" 
					|| transform.parent.name == "t_-30(Clone)" || transform.parent.name == "t_0-3(Clone)" || transform.parent.name == "t_03(Clone)" || transform.parent.name == "t_30(Clone)"
					|| transform.parent.name == "warp(Clone)"
					|| transform.parent.name == "spine(Clone)" || transform.parent.name == "spinehorizontal(Clone)") {
					if (isdragging) {
						transform.parent.GetComponent<lecolormanager> ().activepallet ();
					}
				}  else if (transform.parent.name == "ss(Clone)" && isdragging) {
					// Child 6 of editorgui is expected to hold the coillinesmanager. target is
					// assigned before getlines because getlines reads it at once.
					GameObject.Find ("editorgui").transform.GetChild (6).gameObject.SetActive (true);
					GameObject.Find ("editorgui").transform.GetChild (6).gameObject.GetComponent<coillinesmanager> ().target = transform.parent.gameObject;
					GameObject.Find ("editorgui").transform.GetChild (6).gameObject.GetComponent<coillinesmanager> ().getlines ();					
					isdragging = false;
				} else if (transform.parent.name == "text(Clone)" && isdragging) {
					// Child 7 of editorgui holds letextprefabmanager, which is given this object
					// as its target.
					GameObject.Find ("editorgui").transform.GetChild (7).gameObject.SetActive (true);
					GameObject.Find ("editorgui").transform.GetChild (7).gameObject.GetComponent<letextprefabmanager> ().target = transform.parent.gameObject;
				}
				// Every left release ends dragging, so the object stays put until MouseDown starts
				// a new drag.
				isdragging = false;
			}
		}
	}

	public void MouseDown(){
		// Acts only when the pointer is over a UI element and no sscam object exists.
		if (EventSystem.current.IsPointerOverGameObject ()&& !GameObject.Find("sscam")) {
	        // The Mouse is directly on top of a UI element
			if (Input.GetMouseButtonDown (1)) {
				// Right click removes the whole placed object, not just this handle.
				Object.Destroy(this.transform.parent.gameObject);
			}
			isdragging = true;
			Debug.Log ("dragging: " + transform.parent.name);
		}

	}
}
