/*
 * Lets a placed level-editor piece open a color dialog aimed at itself, then applies a chosen
 * color name by swapping materials on renderers picked from the piece's clone name. Awake caches
 * two dialogs found under the "editorgui" object. activepallet shows the timer dialog for
 * "timer(Clone)" and the object dialog for every other name, handing the chosen dialog this
 * GameObject as its target. setcolor stores the name in color, moves most pieces under
 * "bFunctionals" when the color is black and under "Functionals" otherwise, and then recolors the
 * renderers that belong to that kind of piece. Awake must have run before activepallet, because
 * the dialog references are only set there.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every branch below is chosen by comparing this.name with fixed strings ending in "(Clone)", the
/// suffix Unity adds when a prefab is instantiated. Renaming a placed object or a prefab therefore
/// drops it out of both the reparenting and the recoloring rules without any error.
/// </summary>
public class lecolormanager : MonoBehaviour {
	/// <summary>
	/// Last value passed to setcolor. It is written before any check, so an unrecognised name is
	/// still stored even though no material changes.
	/// </summary>
	public string color;
	/// <summary>
	/// Timer-specific color dialog, found once in Awake and reused by activepallet.
	/// </summary>
	GameObject colorpallet;
	/// <summary>
	/// Color dialog used for every piece whose name is not exactly the timer clone name.
	/// </summary>
	GameObject objectcolorpallet;

	/// <summary>
	/// Each material field pairs with the color string of the same name in setcolor. The timer
	/// branch uses only red through pink, while black and the three key materials apply only to the
	/// other piece kinds.
	/// </summary>
	public Material red;
	public Material magenta;
	public Material blue;
	public Material cyan;
	public Material green;
	public Material yellow;
	public Material orange;
	public Material brown;
	public Material skin;
	public Material pink;
	/// <summary>
	/// Besides its material, "black" is the one color that also changes where the piece is parented
	/// in setcolor.
	/// </summary>
	public Material black;
	/// <summary>
	/// Key materials are offered to boosts, floaters, warps, gates, the mp/ms/ph/t pieces and
	/// spines, but not to timers.
	/// </summary>
	public Material keyred;
	public Material keygreen;
	public Material keyblue;
	

	// Use this for initialization
	void Awake () {
		// GameObject.Find only returns active objects, so "editorgui" must be active when this
		// component wakes. FindChild searches direct children by name whether or not they are
		// active, which lets the dialogs stay hidden until activepallet shows them.
		colorpallet = GameObject.Find ("editorgui").transform.FindChild ("selecttimercolordialog").gameObject;
		objectcolorpallet = GameObject.Find ("editorgui").transform.FindChild ("selectobjectcolordialog").gameObject;
	}

	/// <summary>
	/// Opens exactly one of the two dialogs and points it at this piece. The other dialog's active
	/// state is left as it was.
	/// </summary>
	public void activepallet(){
		if (this.name == "timer(Clone)") {
			colorpallet.SetActive (true);
			// target is assigned after SetActive(true). Any OnEnable code on the dialog therefore
			// runs while target still holds the previously chosen piece, or nothing on first use.
			colorpallet.GetComponent<lecolordialog> ().target = this.gameObject;
		} else {
			// Every name other than the exact timer clone name takes this path, including pieces
			// such as "ss(Clone)" that setcolor never recolors.
			objectcolorpallet.SetActive (true);
			objectcolorpallet.GetComponent<leobjectcolordialog> ().target = this.gameObject;
		}
	}

	/// <summary>
	/// Takes one of the color names matched below. Comparison is exact and case-sensitive, so "Red"
	/// is stored and may reparent the piece but matches no material branch.
	/// </summary>
	public void setcolor(string clr){
		color = clr;
		// Reparenting is skipped only for the timer, the warp, "ss" and the four "ms_" pieces.
		// Every other name is moved, including unknown ones and the "mp_", "ph_" and "t_"
		// variants. Example: "gate(Clone)" with "black" goes under bFunctionals and with "red"
		// under Functionals, while "ms_03(Clone)" keeps its parent either way.
		if (this.name != "timer(Clone)" && this.name != "warp(Clone)" && this.name != "ss(Clone)" && this.name != "ms_-30(Clone)" && this.name != "ms_0-3(Clone)" && this.name != "ms_03(Clone)" && this.name != "ms_30(Clone)") {
			if (color == "black") {
				// The target parent is looked up on every call and must be an active object with
				// that exact name. SetParent with one argument keeps the world position, so the
				// piece does not move on screen when it is regrouped.
				this.transform.SetParent (GameObject.Find ("bFunctionals").transform);
			} else {
				this.transform.SetParent (GameObject.Find ("Functionals").transform);
			}
		}

		// Only the timer's child "timer_case" is recolored, and only for the ten plain colors.
		// "black" and the key colors leave its material as it was while still updating color. A
		// name matching none of the branches below, such as "ss(Clone)", gets no material change
		// at all.
		if (this.name == "timer(Clone)") {
			if (color == "red") {
				// Setting Renderer.material replaces only the first material slot of timer_case.
				// Any further slots keep their materials.
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = red;
			}else if (color == "magenta") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = magenta;
			}else if (color == "blue") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = blue;
			} else if (color == "cyan") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = cyan;
			} else if (color == "green") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = green;
			} else if (color == "yellow") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = yellow;
			} else if (color == "orange") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = orange;
			} else if (color == "brown") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = brown;
			} else if (color == "skin") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = skin;
			} else if (color == "pink") {
				this.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = pink;
			}
		} else if (this.name == "boost_right(Clone)" || this.name == "boost_left(Clone)" || this.name == "floater(Clone)" || this.name == "warp(Clone)") {
			// Boosts, floaters and warps take the color in slot 1 of their first child's renderer,
			// leaving slot 0 untouched. That renderer needs at least two materials, otherwise mats
			// [1] is out of range.
			if (color == "red") {
				// Renderer.materials returns a new array, so changing an element has no visible
				// effect until the array is assigned back two lines below.
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = red;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "magenta") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = magenta;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "blue") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = blue;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "cyan") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = cyan;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "green") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = green;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "yellow") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = yellow;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "orange") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = orange;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "brown") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = brown;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "skin") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = skin;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "pink") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = pink;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "black") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = black;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "keyred") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = keyred;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "keygreen") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = keygreen;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "keyblue") {
				Material[] mats = this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
				mats [1] = keyblue;
				this.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}
		} else if (this.name == "gate(Clone)") {
			// Gates address their children by index. Children 4 and 7 get the color as their
			// single material, and children 5 and 6 share one array taken from child 5 with slot 0
			// replaced. The gate therefore needs at least eight children in this order, and
			// reordering them in the prefab would recolor the wrong parts.
			if (color == "red") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = red;
				// mats was already read from child 5 before this line, so the order of these four
				// assignments does not change the result.
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = red;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = red;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				// Child 6 receives child 5's array. Afterwards it has the same slot count and the
				// same non-color materials as child 5, whatever it had before.
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "magenta") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = magenta;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = magenta;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = magenta;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "blue") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = blue;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = blue;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = blue;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "cyan") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = cyan;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = cyan;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = cyan;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "green") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = green;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = green;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = green;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "yellow") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = yellow;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = yellow;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = yellow;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "orange") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = orange;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = orange;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = orange;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "brown") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = brown;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = brown;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = brown;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "skin") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = skin;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = skin;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = skin;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "pink") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = pink;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = pink;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = pink;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "black") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = black;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = black;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = black;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "keyred") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = keyred;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = keyred;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = keyred;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "keygreen") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = keygreen;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = keygreen;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = keygreen;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "keyblue") {
				Material[] mats = this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
				mats [0] = keyblue;
				this.transform.GetChild (4).GetComponent<MeshRenderer> ().material = keyblue;
				this.transform.GetChild (7).GetComponent<MeshRenderer> ().material = keyblue;
				this.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = mats;
			}
		} else if (this.name == "mp_-30(Clone)" || this.name == "mp_0-3(Clone)" || this.name == "mp_03(Clone)" || this.name == "mp_30(Clone)" || this.name == "ms_-30(Clone)" ||
				   this.name == "ms_0-3(Clone)" || this.name == "ms_03(Clone)" || this.name == "ms_30(Clone)" || this.name == "ph_-30(Clone)" || this.name == "ph_0-3(Clone)" || 
				   this.name == "ph_03(Clone)" || this.name == "ph_30(Clone)" || this.name == "t_-30(Clone)" || this.name == "t_0-3(Clone)" || this.name == "t_03(Clone)" || this.name == "t_30(Clone)") {
			// These sixteen names are four families ("mp_", "ms_", "ph_", "t_") sharing the same
			// four suffixes. All of them are recolored alike, but only the "ms_" ones are exempt
			// from reparenting. Each keeps its colored parts as the first three children of child
			// 1.
			if (color == "red") {
				// Each of the three renderers gets the color as its single material, so no array
				// copy is needed here. Child 1 must have at least three children.
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = red;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = red;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = red;
			}else if (color == "magenta") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = magenta;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = magenta;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = magenta;
			} else if (color == "blue") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = blue;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = blue;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = blue;
			} else if (color == "cyan") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = cyan;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = cyan;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = cyan;
			} else if (color == "green") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = green;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = green;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = green;
			} else if (color == "yellow") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = yellow;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = yellow;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = yellow;
			} else if (color == "orange") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = orange;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = orange;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = orange;
			} else if (color == "brown") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = brown;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = brown;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = brown;
			} else if (color == "skin") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = skin;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = skin;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = skin;
			} else if (color == "pink") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = pink;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = pink;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = pink;
			} else if (color == "black") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = black;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = black;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = black;
			}else if (color == "keyred") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = keyred;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = keyred;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = keyred;
			} else if (color == "keygreen") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = keygreen;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = keygreen;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = keygreen;
			} else if (color == "keyblue") {
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().material = keyblue;
				this.transform.GetChild(1).GetChild (1).GetComponent<MeshRenderer> ().material = keyblue;
				this.transform.GetChild(1).GetChild (2).GetComponent<MeshRenderer> ().material = keyblue;
			}
		} else if(this.name == "spine(Clone)" || this.name == "spinehorizontal(Clone)") {
			// Spines read the material array from the renderer at child 0 / child 0, replace slot
			// 1, and write that same array to child 1 / child 0 as well. The second half therefore
			// copies the first half's other slots and slot count.
			if (color == "red") {
				// Only the first renderer's array is read. The second renderer's own materials are
				// overwritten, which keeps both halves identical after any recolor.
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = red;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "magenta") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = magenta;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "blue") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = blue;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "cyan") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = cyan;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "green") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = green;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "yellow") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = yellow;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "orange") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = orange;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "brown") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = brown;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "skin") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = skin;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "pink") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = pink;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "black") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = black;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}else if (color == "keyred") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = keyred;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "keygreen") {
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = keygreen;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			} else if (color == "keyblue") {
				// keyblue is the last color checked. Any other string leaves the spine's materials
				// unchanged.
				Material[] mats = this.transform.GetChild (0).GetChild(0).GetComponent<MeshRenderer> ().materials;
				mats [1] = keyblue;
				this.transform.GetChild(0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
				this.transform.GetChild(1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			}
		}
	}
}
