/*
 * Holds a coil's numeric id and the id it connects to.
 */
using UnityEngine;

public class coilline : MonoBehaviour {

	public int id;
	public int to;


}
