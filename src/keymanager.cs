/*
 * Holds the three key flags and mirrors them in the UI. updategui shows or hides the first three
 * children of the "keys" object, one child per flag, so callers set a flag and then call
 * updategui.
 */
using UnityEngine;

public class keymanager : MonoBehaviour 
{
	public bool key1;
	public bool key2;
	public bool key3;
	private GameObject keyscanvas;
	
	void Start () 
	{
		// updategui depends on this lookup, so it cannot run before Start.
		keyscanvas=transform.GetChild(0).FindChild("keys").gameObject;
	}
	
	public void updategui()
	{
		if (key1)
			keyscanvas.transform.GetChild(0).gameObject.SetActive(true);
		else
			keyscanvas.transform.GetChild(0).gameObject.SetActive(false);

		if (key2)
			keyscanvas.transform.GetChild(1).gameObject.SetActive(true);
		else
			keyscanvas.transform.GetChild(1).gameObject.SetActive(false);

		if (key3)
			keyscanvas.transform.GetChild(2).gameObject.SetActive(true);
		else
			keyscanvas.transform.GetChild(2).gameObject.SetActive(false);
	}
}
