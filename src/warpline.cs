/*
 * Holds a warp's id and the id it links to; 0 means unassigned.
 */
using UnityEngine;

public class warpline : MonoBehaviour {

	public int id;
	public int to;


}
