/*
 * Places a new copy of a given prefab at the mouse position and files it under a scene group
 * picked by the prefab's name. create turns the mouse screen point into world space with the
 * editor camera that Start looks up, then flattens z to 0. It then walks a chain of name checks,
 * where each branch fixes the rotation and a parent found by name, such as StaticEnvironment,
 * Functionals, coils, keys, timers, keytimers, texts, warps or atpoints. Names that match no check
 * fall through to the final branch. Start must have run before create is called, since mcamera is
 * only set there.
 */
using UnityEngine;

public class createobject : MonoBehaviour {

	private Camera mcamera;

	// Use this for initialization
	void Start () {
		// Cached once, so every placement uses the same camera that draganddrop uses while
		// dragging.
		mcamera = GameObject.Find("editorcamera").GetComponent<Camera>();
	}
	
	public void create (GameObject prefab) {
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y,0);
		// The screen z passed in is 0, and z is reset just below, so placement works in the z = 0
		// plane.
		Vector3 objPos = mcamera.ScreenToWorldPoint(mousePos);
		objPos.z =0;
		// The names compared here have no "(Clone)" suffix because they are prefab names.
		// Instantiated copies carry that suffix, which is what draganddrop matches against.
		if(prefab.name == "static_ramp_left_10x7" || prefab.name=="static_ramp_right_10x7"
			|| prefab.name=="ph"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,0,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("StaticEnvironment").transform);
		}
		else if(prefab.name=="text"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,0,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("texts").transform);
		}
		else if(prefab.name=="exitleft"){
			// The exits differ only in rotation, which mirrors one exit against the other, and
			// both share the StaticEnvironment parent.
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(90,0,180)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("StaticEnvironment").transform);
		}
		else if(prefab.name=="exitright"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,180,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("StaticEnvironment").transform);
		}
		else if(prefab.name== "timer"){
			// Timers and keytimers are lifted to z 0.5, the same depth draganddrop holds them at
			// while they are dragged.
			objPos.z = 0.5f;
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,0,-90)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("timers").transform);
		}
		else if(prefab.name== "keytimer"){
			objPos.z = 0.5f;
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,0,-90)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("keytimers").transform);
		}
		else if(prefab.name=="keyboxred" || prefab.name=="keyboxgreen" || prefab.name=="keyboxblue"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,0,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("keys").transform);
		}
		else if(prefab.name=="keyred" || prefab.name=="keygreen" || prefab.name=="keyblue"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(75,90,90)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("keys").transform);
		}
		else if(prefab.name=="mp_-30" || prefab.name=="mp_0-3" || prefab.name=="mp_03" || prefab.name=="mp_30" || prefab.name == "ph_-30" || prefab.name=="ph_0-3" || prefab.name=="ph_03" || prefab.name=="ph_30" || prefab.name == "t_-30" || prefab.name=="t_0-3" || prefab.name=="t_03" || prefab.name=="t_30"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,0,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("Functionals").transform);
		}
		else if(prefab.name=="ms_-30"|| prefab.name=="ms_0-3"|| prefab.name=="ms_03"|| prefab.name=="ms_30"|| prefab.name=="ss"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,0,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("coils").transform);
		}
		else if(prefab.name=="boost_left" || prefab.name=="boost_right"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,180,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("Functionals").transform);
		}
		else if(prefab.name=="warp"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,180,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("warps").transform);
		}
		else if(prefab.name=="floater" || prefab.name=="spine"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,180,0)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("Functionals").transform);
		}
		else if(prefab.name=="spinehorizontal"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-180,270,-90)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("Functionals").transform);
		}
		else if(prefab.name=="atpoint"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,0,-90)) as GameObject;
			obj.transform.SetParent(GameObject.Find ("atpoints").transform);
		}
		else if(prefab.name=="gate"){
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,90,0)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("Functionals").transform);
		}
		else if (prefab.name == "static_filling_5xramp1") {
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(90,-90,0)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform); 
		}	
		else if (prefab.name == "static_filling_5xramp2") {
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(0,-90,0)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform);
		}
		else if (prefab.name == "static_filling_5xramp3") {
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(180,-90,0)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform); 
		}
		else if (prefab.name == "static_filling_5xramp4") {
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(270,-90,0)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform); 
		}
		else if (prefab.name == "acid_5x1" || prefab.name=="acid_5x6" || prefab.name=="static_platform_5x1" || prefab.name=="static_platform_5x6") {
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,0,-90)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform); 
		}
		else if (prefab.name == "acid_5x4.5" || prefab.name == "acid_filling_5x1" || prefab.name == "static_filling_5x1" || prefab.name == "static_filling_5x5" || prefab.name == "static_filling_5x6") {
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,0,90)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform);
		}
		else{
			GameObject obj = Instantiate (prefab,objPos,Quaternion.Euler(-90,0,-90)) as GameObject;
			obj.transform.SetParent (GameObject.Find ("StaticEnvironment").transform);
		}
		Debug.Log("created: "+prefab.name);
	}


}
