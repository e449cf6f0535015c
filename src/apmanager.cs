/*
 * Hands this scene's point objects to the Manager's atpointmanager on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class apmanager : MonoBehaviour {
	public GameObject[] points;
	// Use this for initialization
	void Awake () {
			GameObject.Find ("Manager").GetComponent<atpointmanager>().points = points;
	}
}
