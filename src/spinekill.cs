/*
 * Kills the player or "wheel" on contact, passing killer as the cause; objects on layer 12 are
 * sent "die".
 */
using UnityEngine;

public class spinekill : MonoBehaviour {
	public string killer;
	void OnCollisionEnter2D(Collision2D a)
	{
		if (a.transform.tag=="Player" || a.transform.name=="wheel")
		{
			GameObject.Find("AT-38").GetComponent<animationcontroller>().die(killer);
		}
		else if (a.gameObject.layer == 12)
		{
			a.gameObject.SendMessage("die");
		}
	}
}
