/*
 * Mirrors the doit flag of one device component into isbusy on every physics step, so other code
 * can read a single field whatever the object's kind. Type chooses which component is read.
 */
using UnityEngine;

public class _objectstatus : MonoBehaviour {
	public enum type {movingplatform,gate,boostzone,warp,spine,floater,turbine,pusher,movingspine};

	public bool isbusy;
	public type Type;
	
	void FixedUpdate () {
		if(Type == type.movingplatform){
			isbusy = gameObject.GetComponent<movingplatform>().doit;
		}
		else if(Type == type.gate){
			isbusy = gameObject.GetComponent<gate>().doit;
		}
		else if(Type == type.boostzone){
			isbusy = gameObject.GetComponent<boostzone>().doit;
		}
		else if(Type == type.warp){
			isbusy = gameObject.GetComponent<warp>().doit;
		}
		else if(Type == type.spine){
			isbusy = gameObject.GetComponent<spine>().doit;
		}
		else if(Type == type.floater){
			isbusy = gameObject.GetComponent<floater>().doit;
		}
		else if(Type == type.turbine){
			// Turbine, pusher and movingspine all read a movingplatform component, so objects of
			// these types need one attached.
			isbusy = gameObject.GetComponent<movingplatform>().doit;
		}
		else if(Type == type.pusher){
			isbusy = gameObject.GetComponent<movingplatform>().doit;
		}
		else if(Type == type.movingspine){
			isbusy = gameObject.GetComponent<movingplatform>().doit;
		}
	}
}
