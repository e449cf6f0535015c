/*
 * Kills the AT-38, naming killer as the cause, when the player or a wheel enters, and sends die to
 * layer 12 objects.
 */
using UnityEngine;

public class acid : MonoBehaviour {
	public string killer;
	
	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "Player" || col.transform.name == "wheel"){
			GameObject.Find("AT-38").GetComponent<animationcontroller>().die (killer);
		}
		
		else if (col.gameObject.layer == 12){
			col.gameObject.SendMessage("die");
		}
	}
}
