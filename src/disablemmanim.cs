/*
 * Switches off this object's Animator when disableanim is called.
 */
using UnityEngine;

public class disablemmanim : MonoBehaviour {

	public void disableanim () {
		GetComponent<Animator> ().enabled = false;
	}
}
