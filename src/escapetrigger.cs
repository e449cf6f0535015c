/*
 * Zone that speeds the player along in one direction and blurs the camera while inside; when
 * isexit is set, entering also sends escaped to the Manager.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class escapetrigger : MonoBehaviour {
	public bool toright;
	public bool isexit;

	void OnTriggerEnter2D (Collider2D a) {
		if (a.gameObject.tag == "Player" && isexit){
			GameObject.Find("Manager").SendMessage ("escaped");
			}
		if (a.gameObject.tag == "Player"){
			GameObject.Find ("MainCamera").GetComponent<MotionBlur>().enabled = true;		
			}
		}
	void OnTriggerExit2D (Collider2D a){
		if (a.gameObject.tag == "Player"){
			GameObject.Find ("MainCamera").GetComponent<MotionBlur>().enabled = false;		
			}
		}
	void OnTriggerStay2D (Collider2D a){
		if (a.gameObject.tag == "Player"){
			if (toright){
				// Pushes the colliding object's own rigidbody by 1 on each stay callback, with no
				// cap.
				a.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2 (1,0);
				}
			else {
				a.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2 (-1,0);
				}
			}
		}	
}
