/*
 * When the player or an object named "wheel" enters the trigger, sets the matching key flag on the
 * Manager's keymanager and refreshes the key UI. It then destroys the pickup so the key is granted
 * once.
 */
using UnityEngine;

public class keypickup : MonoBehaviour {

	public enum keytype{key1,key2,key3};
	public keytype type;

	void OnTriggerEnter2D(Collider2D a)
	{
		if (a.gameObject.tag=="Player" || a.transform.name=="wheel")
		{
			switch (type)
			{
			case keytype.key1:
				GameObject.Find("Manager").GetComponent<keymanager>().key1=true;
				break;
			case keytype.key2:
				GameObject.Find("Manager").GetComponent<keymanager>().key2=true;
				break;
			case keytype.key3:
				GameObject.Find("Manager").GetComponent<keymanager>().key3=true;
				break;
			default:
				break;	
			}
			GameObject.Find("Manager").GetComponent<keymanager>().updategui();
			Destroy(gameObject);
		}
	}
}
