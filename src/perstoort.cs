using UnityEngine;

/// <summary>
/// On the trailer camera: once ChangeProjection is set, the camera turns from perspective to
/// orthographic projection.
/// </summary>
public class perstoort : MonoBehaviour {

	public bool ChangeProjection;

	void Update () {
		if (ChangeProjection && !GetComponent<Camera> ().orthographic) {
			GetComponent<Camera> ().orthographic = true;
		}
	}
}
