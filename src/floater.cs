/*
 * Lift zone that pushes the AT-38 and one layer 12 object upward while active, for good with
 * isloop or for one second after run. run turns on the particles, spotlight and lit material, and
 * the boost coroutine turns them off again and clears doit.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class floater : MonoBehaviour {
	
	public bool isloop;
	public bool doit;
	
	GameObject at38;
	bool enabled;
	public Transform body;
	public Material on;
	public Material off;
	public Material edge;
	
	EllipsoidParticleEmitter particle;
	GameObject keyb;
	
	Material[] onn = new Material[2];
	Material[] offf = new Material[2];
	
	void Start () {
		at38 = GameObject.Find("AT-38");
		onn[0] = edge;
		// Slot 0 is the edge material and slot 1 shows the on or off state.
		onn[1] = on;
		offf[0] = edge;
		offf[1] = off;
		particle = transform.FindChild("particle").GetComponent<EllipsoidParticleEmitter>();
		
		if (isloop){
			particle.emit = true;
			transform.FindChild("Spotlight").gameObject.SetActive(true);
			body.GetComponent<MeshRenderer>().materials = onn;
			doit = true;
			}
		}

	void run () {
		doit = true;
		particle.emit = true;
		transform.FindChild("Spotlight").gameObject.SetActive(true);
		body.GetComponent<MeshRenderer>().materials = onn;
		StartCoroutine (boost ());
		}
		
	void OnTriggerExit2D (Collider2D a){
	if (a.gameObject.tag == "Player" || a.gameObject.name == "wheel"){
			GameObject.Find ("MainCamera").GetComponent<MotionBlur>().enabled = false;		
			enabled = false;		
			}
		else if (a.gameObject.layer == 12){
			keyb = null;
			}
		}
	void OnTriggerStay2D (Collider2D a){
		// Unlike boostzone, an object named wheel also counts as the player here.
		if ((a.gameObject.tag == "Player" || a.gameObject.name == "wheel") && doit){
			GameObject.Find ("MainCamera").GetComponent<MotionBlur>().enabled = true;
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
			// Adds 1 only while vertical speed is under 5, so speed ends just under 6 at most: 4.5
			// becomes 5.5 and then stops growing.
			if (at38.gameObject.GetComponent<Rigidbody2D>().velocity.y < 5){
				at38.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2 (0,1);
				}
			}
		// The layer 12 object is pushed only while doit is true, whereas the AT-38 keeps rising
		// until it leaves.
		if (keyb != null && doit){
			if (keyb.gameObject.GetComponent<Rigidbody2D>().velocity.y < 5){
				keyb.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2 (0,1);
				}
			}
		
		}	
	IEnumerator boost (){
		yield return new WaitForSeconds(1);		
		particle.emit = false;
		transform.FindChild("Spotlight").gameObject.SetActive(false);
		body.GetComponent<MeshRenderer>().materials = offf;
		doit=false;
		}
}
