/*
 * Checkpoint that lights green when the player touches it and turns red once another checkpoint
 * becomes current, working through the atpointmanager on the Manager object.
 */
using UnityEngine;

public class atpoint : MonoBehaviour {
	public int pointnumber;
	GameObject redlight;
	GameObject greenlight;
	public Material redmat;
	public Material greenmat;
	public Material blackmat;
	
	void Start () {
		// Both lights are found once here for lighton and lightoff, so the children
		// atpointlights/redlight and atpointlights/greenlight must exist.
		redlight = transform.FindChild("atpointlights").FindChild("redlight").gameObject;
		greenlight = transform.FindChild("atpointlights").FindChild("greenlight").gameObject;
	}

	void OnTriggerEnter2D (Collider2D col) {
		if (col.gameObject.tag == "Player"){
			// Setting changepoint makes the manager call lightupdate on every point first, which
			// turns all the others red, so calling lighton afterwards leaves only this one green.
			GameObject.Find("Manager").GetComponent<atpointmanager>().changepoint = pointnumber;
			
			lighton ();
			}
		}
	void lightupdate () {
		if (GameObject.Find("Manager").GetComponent<atpointmanager>().currentpoint != pointnumber) {
			lightoff ();
			}
		}
		
	void lighton (){
		redlight.GetComponent<MeshRenderer>().material = blackmat;
		redlight.transform.FindChild("light").gameObject.SetActive(false);
		
		greenlight.GetComponent<MeshRenderer>().material = greenmat;
		greenlight.transform.FindChild("light").gameObject.SetActive(true);
		}
		
	void lightoff (){
		greenlight.GetComponent<MeshRenderer>().material = blackmat;
		greenlight.transform.FindChild("light").gameObject.SetActive(false);
		
		redlight.GetComponent<MeshRenderer>().material = redmat;
		redlight.transform.FindChild("light").gameObject.SetActive(true);
		}
}
