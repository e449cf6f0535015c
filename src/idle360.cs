/*
 * Spins the object 4 degrees per frame around the chosen local axis and stops while timeScale is
 * 0; deltaTime is not used, so the speed follows the frame rate.
 */
using UnityEngine;

public class idle360 : MonoBehaviour {

	public enum angl {X,Y,Z};
	public angl angle;
	void Update () 
	{
		if (Time.timeScale > 0)
		{
			switch (angle)
			{
			case angl.X:
				transform.localEulerAngles = transform.localEulerAngles + new Vector3 (4f, 0f, 0f);
				break;
			case angl.Y:
				transform.localEulerAngles = transform.localEulerAngles + new Vector3 (0f, 4f, 0f);
				break;
			case angl.Z:
				transform.localEulerAngles = transform.localEulerAngles + new Vector3 (0f, 0f, 4f);
				break;
			}
		}
	}
}
