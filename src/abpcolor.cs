/*
 * Eases a material's color toward a target picked by name. getnextc sets the target from a fixed
 * name table, resetc sends it back to white only when it still matches the named color, and Update
 * moves the material toward it each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class abpcolor : MonoBehaviour {
	public Material mat;
	/// <summary>
	/// Target color; white until getnextc picks a name.
	/// </summary>
	Color nextc = Color.white;
	// Use this for initialization

	void Start(){
		mat.color = Color.white;
	}

	void Update()
	{
		// Each frame closes deltaTime*2 of the remaining gap, about 3.3% per frame at 60 fps, so
		// the color eases toward the target rather than arriving at a fixed time.
		mat.color = Color.Lerp(mat.color, nextc, Time.deltaTime * 2.0f);

	}


	public void getnextc (string color){
		// Unknown names leave the target unchanged.
		switch (color) {
		case "red":
		nextc = new Color32(255, 0, 0, 255);
		break;
		case "magenta":
		nextc = new Color32(255, 0, 255, 255);
		break;
		case "blue":
		nextc = new Color32(0, 0, 255, 255);
		break;
		case "cyan":
		nextc = new Color32(0, 255, 255, 255);
		break;
		case "green":
		nextc = new Color32(0, 255, 0, 255);
		break;
		case "yellow":
		nextc = new Color32(255, 255, 0, 255);
		break;
		case "orange":
		nextc = new Color32(255, 127, 0, 255);
		break;
		case "brown":
		nextc = new Color32(128, 85, 0, 255);
		break;
		case "skin":
		nextc = new Color32(255, 192, 128, 255);
		break;
		case "pink":
		nextc = new Color32(192, 64, 128, 255);
		break;
		case "keyred":
		nextc = new Color32(255, 128, 128, 255);
		break;
		case "keygreen":
		nextc = new Color32(178, 255, 178, 255);
		break;
		case "keyblue":
		nextc = new Color32(128, 128, 255, 255);
		break;
		case "white":
		nextc = new Color32(255, 255, 255, 255);
		break;

		}
	}

	/// <summary>
	/// Clears only a target that still equals the named color, so resetc("red") after
	/// getnextc("blue") keeps blue; "key" clears any of the three key colors.
	/// </summary>
	public void resetc (string color){
		switch (color) {
		case "red":
		if(nextc == new Color32(255, 0, 0, 255))
			nextc = Color.white;
		break;
		case "magenta":
		if(nextc == new Color32(255, 0, 255, 255))
			nextc = Color.white;
		break;
		case "blue":
		if(nextc == new Color32(0, 0, 255, 255))
			nextc = Color.white;
		break;
		case "cyan":
		if(nextc == new Color32(0, 255, 255, 255))
			nextc = Color.white;
		break;
		case "green":
		if(nextc == new Color32(0, 255, 0, 255))
			nextc = Color.white;
		break;
		case "yellow":
		if(nextc == new Color32(255, 255, 0, 255))
			nextc = Color.white;
		break;
		case "orange":
		if(nextc == new Color32(255, 127, 0, 255))
			nextc = Color.white;
		break;
		case "brown":
		if(nextc == new Color32(128, 85, 0, 255))
			nextc = Color.white;
		break;
		case "skin":
		if(nextc == new Color32(255, 192, 128, 255))
			nextc = Color.white;
		break;
		case "pink":
		if(nextc == new Color32(192, 64, 128, 255))
			nextc = Color.white;
		break;

		case "key":
		if(nextc == new Color32(178, 255, 178, 255) || nextc == new Color32(128, 128, 255, 255) || nextc == new Color32(255, 128, 128, 255))
			nextc = Color.white;
		break;

		}
	}
}
