/*
 * Once the object has no parent, it moves toward "AT-38" each frame at 2 units per second.
 */
using UnityEngine;

public class keyreach : MonoBehaviour {

	void Update ()
	{
		if (transform.parent==null)
		transform.position = Vector2.MoveTowards(transform.position,GameObject.Find("AT-38").transform.position,Time.deltaTime*2);
	}
}
