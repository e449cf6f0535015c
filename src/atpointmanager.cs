/*
 * Holds the current checkpoint number and moves the AT-38 back to that point; changing the number
 * refreshes the lights of every point.
 */
using UnityEngine;

public class atpointmanager : MonoBehaviour {
	public GameObject[] points;
	public int currentpoint;

	public int changepoint
	{
		get { return currentpoint; }
		set {
			currentpoint = value;
			
			updatelights ();
		}
	}
	public void topoint () {
		// Point numbers are 1-based: currentpoint 3 uses points[2], so currentpoint must be
		// between 1 and points.Length.
		Vector3 v = points[currentpoint-1].transform.position;
		v.y += 0.8f;
		
		GameObject.Find("Manager").GetComponent<manager>().secondsleft--;
		GameObject.Find("AT-38").transform.position = v;
		points[currentpoint-1].GetComponent<Animation>().Play ();
		GameObject.Find("AT-38").GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		}	
	
	void updatelights () {
		for (int i=0; i<points.Length; i++) {
			points[i].SendMessage("lightupdate");
			}
		}
}
