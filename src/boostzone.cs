/*
 * Speed zone that pushes the AT-38 and one layer 12 object sideways while active. It stays active
 * for good when isloop is set, or for one second after run, which swaps in the lit materials and
 * starts the boost coroutine that restores them. Trigger callbacks record what is inside, and
 * FixedUpdate applies the push.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class boostzone : MonoBehaviour {
	public bool toright = true;
	public bool isloop;
	public bool doit;
	
	GameObject at38;
	bool enabled;
	public Transform back;
	public Transform front;
	public Material on;
	public Material off;
	public Material edge;
	
	EllipsoidParticleEmitter particle;
	GameObject keyb;
	
	Material[] onn = new Material[4];
	Material[] offf = new Material[4];
	
	
	
	void Start () {
		at38 = GameObject.Find("AT-38");
		// Slots 0 and 3 take the edge material and slot 2 the on or off material, so the two
		// arrays differ only in slot 2.
		onn[0] = edge;
		onn[1] = null;
		onn[2] = on;
		onn[3] = edge;
		offf[0] = edge;
		offf[1] = null;
		offf[2] = off;
		offf[3] = edge;
		particle = transform.FindChild("particle").GetComponent<EllipsoidParticleEmitter>();
		
		if (isloop){
			particle.emit = true;
			back.GetComponent<MeshRenderer>().materials = onn;
			front.GetComponent<MeshRenderer>().materials = onn;
			doit = true;
			}
		}
	void run () {
		doit = true;
		particle.emit = true;
		back.GetComponent<MeshRenderer>().materials = onn;
		front.GetComponent<MeshRenderer>().materials = onn;
		StartCoroutine (boost ());
		}

	void OnTriggerExit2D (Collider2D a){
	if (a.gameObject.tag == "Player"){
			GameObject.Find ("MainCamera").GetComponent<MotionBlur>().enabled = false;		
			enabled = false;		
			}
		else if (a.gameObject.layer == 12){
			keyb = null;
			}
		}
	void OnTriggerStay2D (Collider2D a){
		if (a.gameObject.tag == "Player" && doit){
			GameObject.Find ("MainCamera").GetComponent<MotionBlur>().enabled = true;
			// Only exit clears this flag, so a player who entered while doit was true keeps being
			// pushed after the second runs out, until leaving.
			enabled = true;
			if (at38 == null){
				at38 = GameObject.Find ("AT-38");
				}
			}
		else if (a.gameObject.layer == 12){
			keyb = a.gameObject;
			}
		}
	void FixedUpdate () {
		if (enabled){
			if (toright){
				// Adds 1 to x velocity on each physics step with no cap: ten steps inside the zone
				// add 10.
				at38.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2 (1,0);
				}
			else {
				at38.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2 (-1,0);
				}
			}
		if (keyb != null && toright && doit){
			keyb.GetComponent<Rigidbody2D>().velocity += new Vector2 (1,0);
			}
		else if (keyb != null && !toright && doit){
			keyb.GetComponent<Rigidbody2D>().velocity += new Vector2 (-1,0);
			}
		}	
	IEnumerator boost (){
		yield return new WaitForSeconds(1);		
		particle.emit = false;
		back.GetComponent<MeshRenderer>().materials = offf;
		front.GetComponent<MeshRenderer>().materials = offf;
		doit=false;
		}
}
