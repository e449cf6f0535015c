/*
 * Kills the player on contact, but only while the grandparent's Animator is in its "gateclose"
 * state.
 */
using UnityEngine;

public class gatecrush : MonoBehaviour
{
	void OnCollisionEnter2D(Collision2D a)
	{
		if (a.transform.tag == "Player")
		{
			if (transform.parent.parent.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("gateclose"))
			{
				GameObject.Find("AT-38").GetComponent<animationcontroller>().die("gate");
			}
		}
	}
}
