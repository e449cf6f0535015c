/*
 * Builds a custom level from parallel arrays of names, coordinate strings, colour words and
 * integer ids. create turns each name and coordinate into a positioned prefab copy, and each
 * loader parents its copies under a container object found by name. startload finds those
 * containers, copies the level timing into the manager, then runs the loaders in a fixed order.
 * Later steps read back what earlier ones left in the scene: warps are renamed to their colour
 * word and coils get colour materials. The timer and key timer wiring in loadtiandcfu scans the
 * warp and coil containers for those names, so it has to run after loadwarps and loadcoils.
 */
using UnityEngine;
using UnityEngine.UI;
using NAudio.Wave;
using System;

/// <summary>
/// Everything public here is set from outside: the prefabs and materials as references, the level
/// data as arrays. No loader runs until startload is called. Each loader pairs its arrays by index,
/// so arrays read together must be at least as long as the one that bounds the loop.
/// </summary>
public class clloader : MonoBehaviour {

	/// <summary>
	/// Prefabs that create returns for the acid, static filling, platform, ramp and text names,
	/// each with its own fixed rotation; for example "acid_5x4.5(Clone)" selects acid_5x4_5 and
	/// "static_filling_5xramp1(Clone)" selects sf_r1.
	/// </summary>
	public GameObject acid_5x1;
	public GameObject acid_5x4_5;
	public GameObject acid_5x6;
	public GameObject acid_fill;
	public GameObject sf_5x1;
	public GameObject sf_5x5;
	public GameObject sf_5x6;
	public GameObject sf_r1;
	public GameObject sf_r2;
	public GameObject sf_r3;
	public GameObject sf_r4;
	public GameObject sp_5x1;
	public GameObject sp_5x6;
	public GameObject sr_l;
	public GameObject sr_r;
	public GameObject text;

	/// <summary>
	/// Prefabs for "timer(Clone)" and "keytimer(Clone)"; loadtiandcfu makes one timer per non-null
	/// tico slot and one keytimer per ketico entry.
	/// </summary>
	public GameObject timer;
	public GameObject keytimer;

	/// <summary>
	/// Prefab for the "atpoint(Clone)" name; loadatp always creates these through that name, so
	/// atpco needs no name array.
	/// </summary>
	public GameObject atp;

	/// <summary>
	/// Functional part prefabs. When one of these is the part in a slot, t_getobject and the
	/// keytimer wiring hand the boost, floater, gate and warp copies (and the spines below) to a
	/// timer as the whole object rather than through a child.
	/// </summary>
	public GameObject boost_left;
	public GameObject boost_right;
	public GameObject floater;
	public GameObject gate;
	public GameObject keyred;
	public GameObject keygreen;
	public GameObject keyblue;
	public GameObject keyboxred;
	public GameObject keyboxgreen;
	public GameObject keyboxblue;

	/// <summary>
	/// The create names use a minus where the field has an underscore: "mp_-30(Clone)" selects
	/// mp_30, "mp_0-3(Clone)" selects mp0_3 and "mp_03(Clone)" selects mp03. The ms, ph and t
	/// groups follow the same pattern, and "ss(Clone)" selects ss.
	/// </summary>
	public GameObject mp_30;
	public GameObject mp0_3;
	public GameObject mp03;
	public GameObject mp30;
	public GameObject ms_30;
	public GameObject ms0_3;
	public GameObject ms03;
	public GameObject ms30;
	public GameObject ph;
	public GameObject ph_30;
	public GameObject ph0_3;
	public GameObject ph03;
	public GameObject ph30;
	public GameObject spine;
	public GameObject spineh;
	public GameObject ss;
	public GameObject t_30;
	public GameObject t0_3;
	public GameObject t03;
	public GameObject t30;
	public GameObject warp;

	/// <summary>
	/// Exit prefabs; within this class only create refers to them, under "exitleft(Clone)" and
	/// "exitright(Clone)", so they can be listed among the static or b functional names.
	/// </summary>
	public GameObject exitleft;
	public GameObject exitright;

	/// <summary>
	/// Colour materials in slot order: m_red for slot 0 through m_pink for slot 9 of cfuco and
	/// tico, and the same colours for the warp and coil colour words "red" to "pink". m_black is
	/// used only for coils whose colour word is "black".
	/// </summary>
	public Material m_red;
	public Material m_magenta;
	public Material m_blue;
	public Material m_cyan;
	public Material m_green;
	public Material m_yellow;
	public Material m_orange;
	public Material m_brown;
	public Material m_skin;
	public Material m_pink;
	public Material m_black;

	/// <summary>
	/// Materials for cfuco slots 10 to 12 and for the colour words "keyred", "keygreen" and
	/// "keyblue" on warps and coils; key timers are wired to parts carrying these.
	/// </summary>
	public Material m_keyred;
	public Material m_keygreen;
	public Material m_keyblue;

	public string title;
	/// <summary>
	/// levelseconds and dueleveltime are copied into the manager by loadproperties, the latter as
	/// its duetime.
	/// </summary>
	public int levelseconds;
	public int duelevelseconds;
	public float dueleveltime;

	/// <summary>
	/// loadse loops over sen.Length and reads seco at the same index, so seco needs at least as
	/// many entries; each coordinate has the parenthesised form create parses.
	/// </summary>
	public string[] sen; // static environment name
	public string[] seco; // static environment coordinate

	/// <summary>
	/// Same pairing as sen and seco, looped over bfun.Length; these copies go under the
	/// bFunctionals container with no colour or loop change.
	/// </summary>
	public string[] bfun; // b functional name
	public string[] bfuco; // b functional coordinate

	/// <summary>
	/// One coordinate per atpoint; the entry at index i becomes point number i + 1.
	/// </summary>
	public string[] atpco;

	/// <summary>
	/// Fixed slots rather than a list: indices 0 to 9 each stand for one colour, in the order of
	/// m_red to m_pink, and a null entry means no timer of that colour.
	/// </summary>
	public string[] tico; // T coordinates 		
	/// <summary>
	/// Every entry makes one keytimer, and all of them are given the same three targets.
	/// </summary>
	public string[] ketico; // KeyTimer coordinates
	/// <summary>
	/// Thirteen fixed slots: 0 to 9 use the plain colours and 10 to 12 the key colours.
	/// loadtiandcfu reads indices up to 12 of cfuco and cfun, and a null cfuco entry skips the
	/// slot.
	/// </summary>
	public string[] cfun; // C functional names
	public string[] cfuco; // C functional coordinates
	public string[] ken; // Key name
	public string[] keco; // Key coordinates
	/// <summary>
	/// warpco bounds the loop; warpc, bwarpid and bwarpto are read at the same index. warpc holds a
	/// colour word, "black" or one of the words tested in loadwarps.
	/// </summary>
	public string[] warpco;	// Warps
	public string[] warpc; // warp colors
	/// <summary>
	/// A warp whose to equals another warp's id targets that warp, unless a same-coloured partner
	/// replaces the link.
	/// </summary>
	public int[] bwarpid; // warps id
	public int[] bwarpto; // warps to

	/// <summary>
	/// coilco bounds the loop and the other four are read at the same index. coiln is a create name
	/// and coilc a colour word as for warps; a coilto of 0 means the coil's own entry sets no spine
	/// target.
	/// </summary>
	public string[] coiln; // coil names
	public string[] coilco; // coil coordinates
	public string[] coilc; // coil colors
	public int[] coilid; // coil IDs
	public int[] coilto; // coil destination

	/// <summary>
	/// textco bounds the loop; textt at the same index becomes the label of that text.
	/// </summary>
	public string[] textco;
	public string[] textt;

	// GameObjects to hold the objects
	GameObject keys;
	/// <summary>
	/// Filled by startload through GameObject.Find, which finds only active objects. Each loader
	/// parents its copies under one of these, and the timer wiring later scans the children of
	/// coils and warps.
	/// </summary>
	GameObject coils;
	GameObject keytimers;
	GameObject bFunctionals;
	GameObject texts;
	GameObject warps;
	GameObject Functionals;
	GameObject StaticEnvironment;
	GameObject timers;
	GameObject atpoints;

	/// <summary>
	/// Entry point; it must be called after the level arrays are filled, because every loader reads
	/// them straight away.
	/// </summary>
	public void startload(){
		// The containers are looked up on each call, so they must exist and be active in the
		// scene; a missing one leaves its field null, and the loader that parents under it then
		// throws on SetParent.
		keys = GameObject.Find ("keys");
		coils = GameObject.Find ("coils");
		keytimers = GameObject.Find ("keytimers");
		bFunctionals = GameObject.Find ("bFunctionals");
		texts = GameObject.Find ("texts");
		warps = GameObject.Find ("warps");
		Functionals = GameObject.Find ("Functionals");
		StaticEnvironment = GameObject.Find ("StaticEnvironment");
		timers = GameObject.Find ("timers");
		atpoints = GameObject.Find ("atpoints");

		Debug.Log ("loading custom level: "+PlayerPrefs.GetString ("customlevelname"));

		// Order matters where a loader reads the scene. Warps and coils are loaded before
		// loadtiandcfu, whose timers scan their containers, and within loadcoils each coil only
		// links to coils created before it.
		loadproperties ();
		loadse ();
		loadtexts ();
		loadbfu ();
		loadatp ();
		loadckeys ();
		loadwarps ();
		loadcoils ();
		loadtiandcfu ();

		Debug.Log ("custom level: "+PlayerPrefs.GetString ("customlevelname")+" loaded.");
	}
		
	// load properties
	void loadproperties(){
		// Find runs once per line; both writes go to the manager component on the object named
		// "Manager".
		GameObject.Find ("Manager").GetComponent<manager> ().levelseconds = levelseconds;
		GameObject.Find ("Manager").GetComponent<manager> ().duetime = dueleveltime;
	}
	// load static environments
	void loadse(){
		// Example: sen = {"static_platform_5x1(Clone)"} and seco = {"(0, 2, 5)"} creates one
		// platform copy at x 0, y 2, z 5 under StaticEnvironment.
		for (int i = 0; i < sen.Length; i++) {
			GameObject cl = create (sen [i], seco [i]);
			cl.transform.SetParent (StaticEnvironment.transform);
		}
	}
	// void for loading bfunctionals
	void loadbfu(){
		for (int i = 0; i < bfun.Length; i++) {
			GameObject cl = create (bfun [i], bfuco [i]);
			cl.transform.SetParent (bFunctionals.transform);
		}
	}
	// void for loading atpoints
	void loadatp(){
		// Sized before the loop so that each slot holds the point created from the same atpco
		// index.
		GameObject[] points = new GameObject[atpco.Length];
		for (int i = 0; i < atpco.Length; i++) {
			GameObject cl = create ("atpoint(Clone)", atpco [i]);
			cl.transform.SetParent (atpoints.transform);
			// Numbering starts at 1: with three coordinates, points[0], points[1] and points[2]
			// get pointnumber 1, 2 and 3.
			cl.GetComponent<atpoint> ().pointnumber = i + 1;
			points [i] = cl;
		}
		GameObject manager = GameObject.Find ("Manager");
		// The whole array is handed over once all points exist, replacing whatever array the
		// atpointmanager held.
		manager.GetComponent<atpointmanager> ().points = points;
	}
	// load timers and cfunctionals
	void loadtiandcfu(){
		// Locals start null so that an empty slot passes null on to t_getobject, and the key parts
		// stay null for the keytimer checks below.
		GameObject ti_re = null;
		GameObject ti_ma = null;
		GameObject ti_bl = null;
		GameObject ti_cy = null;
		GameObject ti_gr = null;
		GameObject ti_ye = null;
		GameObject ti_or = null;
		GameObject ti_br = null;
		GameObject ti_sk = null;
		GameObject ti_pi = null;

		GameObject cf_re = null;
		GameObject cf_ma = null;
		GameObject cf_bl = null;
		GameObject cf_cy = null;
		GameObject cf_gr = null;
		GameObject cf_ye = null;
		GameObject cf_or = null;
		GameObject cf_br = null;
		GameObject cf_sk = null;
		GameObject cf_pi = null;
		GameObject cf_keyred = null;
		GameObject cf_keygreen = null;
		GameObject cf_keyblue = null;

		// cFunctionals
		if (cfuco[0] != null) {
			// Each slot runs the same four steps: create from the slot's name and coordinate,
			// parent under Functionals, switch off looping, then tint. cf_falseloop and
			// cf_givecolor choose what to change from cfun[order], not from the created object.
			cf_re = create (cfun [0], cfuco [0]);
			cf_re.transform.SetParent (Functionals.transform);
			cf_falseloop (0, cf_re);
			cf_givecolor (0, cf_re, m_red);
		}
		// Same steps as slot 0 with magenta; slots 2 to 9 follow in the order of the material
		// fields, blue through pink.
		if (cfuco [1] != null) {
			cf_ma = create (cfun [1], cfuco [1]);
			cf_ma.transform.SetParent (Functionals.transform);
			cf_falseloop (1, cf_ma);
			cf_givecolor (1, cf_ma, m_magenta);
		}
		if (cfuco [2] != null) {
			cf_bl = create (cfun [2], cfuco [2]);
			cf_bl.transform.SetParent (Functionals.transform);
			cf_falseloop (2, cf_bl);
			cf_givecolor (2, cf_bl, m_blue);
		}
		if (cfuco [3] != null) {
			cf_cy = create (cfun [3], cfuco [3]);
			cf_cy.transform.SetParent (Functionals.transform);
			cf_falseloop (3, cf_cy);
			cf_givecolor (3, cf_cy, m_cyan);
		}
		if (cfuco [4] != null) {
			cf_gr = create (cfun [4], cfuco [4]);
			cf_gr.transform.SetParent (Functionals.transform);
			cf_falseloop (4, cf_gr);
			cf_givecolor (4, cf_gr, m_green);
		}
		if (cfuco [5] != null) {
			cf_ye = create (cfun [5], cfuco [5]);
			cf_ye.transform.SetParent (Functionals.transform);
			cf_falseloop (5, cf_ye);
			cf_givecolor (5, cf_ye, m_yellow);
		}
		if (cfuco [6] != null) {
			cf_or = create (cfun [6], cfuco [6]);
			cf_or.transform.SetParent (Functionals.transform);
			cf_falseloop (6, cf_or);
			cf_givecolor (6, cf_or, m_orange);
		}
		if (cfuco [7] != null) {
			cf_br = create (cfun [7], cfuco [7]);
			cf_br.transform.SetParent (Functionals.transform);
			cf_falseloop (7, cf_br);
			cf_givecolor (7, cf_br, m_brown);
		}
		if (cfuco [8] != null) {
			cf_sk = create (cfun [8], cfuco [8]);
			cf_sk.transform.SetParent (Functionals.transform);
			cf_falseloop (8, cf_sk);
			cf_givecolor (8, cf_sk, m_skin);
		}
		if (cfuco [9] != null) {
			cf_pi = create (cfun [9], cfuco [9]);
			cf_pi.transform.SetParent (Functionals.transform);
			cf_falseloop (9, cf_pi);
			cf_givecolor (9, cf_pi, m_pink);
		}
		// The three key-coloured parts take the key materials rather than the plain ones. They are
		// never tied to a plain timer; only the key timers below read cf_keyred, cf_keygreen and
		// cf_keyblue.
		if (cfuco [10] != null) {
			cf_keyred = create (cfun [10], cfuco [10]);
			cf_keyred.transform.SetParent (Functionals.transform);
			cf_falseloop (10, cf_keyred);
			cf_givecolor (10, cf_keyred, m_keyred);
		}
		if (cfuco [11] != null) {
			cf_keygreen = create (cfun [11], cfuco [11]);
			cf_keygreen.transform.SetParent (Functionals.transform);
			cf_falseloop (11, cf_keygreen);
			cf_givecolor (11, cf_keygreen, m_keygreen);
		}
		if (cfuco [12] != null) {
			cf_keyblue = create (cfun [12], cfuco [12]);
			cf_keyblue.transform.SetParent (Functionals.transform);
			cf_falseloop (12, cf_keyblue);
			cf_givecolor (12, cf_keyblue, m_keyblue);
		}

		// timers
		if (tico [0] != null) {
			// Each timer case is tinted with its slot's colour. t_getobject is then given the part
			// of the same slot; if that slot had no part, cf_re stays null, and for a known part
			// name the timer target becomes null or throws when a child is read.
			ti_re = create ("timer(Clone)", tico [0]);
			ti_re.transform.SetParent (timers.transform);
			// FindChild looks only among direct children for one named "timer_case"; its single
			// material is replaced by the slot's colour.
			ti_re.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_red;
			t_getobject (0, ti_re, cf_re);
			// The scans below can overwrite the _object set by t_getobject. A matching coil
			// replaces the part, and a matching warp replaces both, because each later assignment
			// wins; with several matches the last child in order is kept.
			for (int i = 0; i < coils.transform.childCount; i++) {
				// The "ss(Clone)" coils are skipped because their hierarchy has no
				// GetChild(1).GetChild(0) renderer to compare.
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					// Reading .material gives the renderer's own material instance, whose name
					// ends in " (Instance)", so this matches coils that loadcoils tinted with the
					// material named before that suffix. The timer then drives that coil's child
					// 0.
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "1-Red (Instance)") {
						ti_re.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			// Warps carry their colour word as their name since loadwarps. Example: slot 0 has a
			// part and one red warp exists; the red timer ends up driving the warp.
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="red") {
					ti_re.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		// Same as slot 0 with the magenta material, part cf_ma, coil material "2-Magenta
		// (Instance)" and warp name "magenta"; each later slot changes only these four values.
		if (tico [1] != null) {
			ti_ma = create ("timer(Clone)", tico [1]);
			ti_ma.transform.SetParent (timers.transform);
			ti_ma.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_magenta;
			t_getobject (1, ti_ma, cf_ma);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "2-Magenta (Instance)") {
						ti_ma.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="magenta") {
					ti_ma.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [2] != null) {
			ti_bl = create ("timer(Clone)", tico [2]);
			ti_bl.transform.SetParent (timers.transform);
			ti_bl.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_blue;
			t_getobject (2, ti_bl, cf_bl);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "3-Blue (Instance)") {
						ti_bl.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="blue") {
					ti_bl.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [3] != null) {	
			ti_cy = create ("timer(Clone)", tico [3]);
			ti_cy.transform.SetParent (timers.transform);
			ti_cy.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_cyan;
			t_getobject (3, ti_cy, cf_cy);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "4-Cyan (Instance)") {				
						ti_cy.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="cyan") {
					ti_cy.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [4] != null) {
			ti_gr = create ("timer(Clone)", tico [4]);
			ti_gr.transform.SetParent (timers.transform);
			ti_gr.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_green;
			t_getobject (4, ti_gr, cf_gr);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "5-Green (Instance)") {
						ti_gr.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="green") {
					ti_gr.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [5] != null) {
			ti_ye = create ("timer(Clone)", tico [5]);
			ti_ye.transform.SetParent (timers.transform);
			ti_ye.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_yellow;
			t_getobject (5, ti_ye, cf_ye);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "6-Yellow (Instance)") {
						ti_ye.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="yellow") {
					ti_ye.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [6] != null) {
			ti_or = create ("timer(Clone)", tico [6]);
			ti_or.transform.SetParent (timers.transform);
			ti_or.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_orange;
			t_getobject (6, ti_or, cf_or);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "7-Orange (Instance)") {
						ti_or.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="orange") {
					ti_or.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [7] != null) {
			ti_br = create ("timer(Clone)", tico [7]);
			ti_br.transform.SetParent (timers.transform);
			ti_br.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_brown;
			t_getobject (7, ti_br, cf_br);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "8-Brown (Instance)") {
						ti_br.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="brown") {
					ti_br.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [8] != null) {
			ti_sk = create ("timer(Clone)", tico [8]);
			ti_sk.transform.SetParent (timers.transform);
			ti_sk.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_skin;
			t_getobject (8, ti_sk, cf_sk);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "9-Skin (Instance)") {
						ti_sk.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="skin") {
					ti_sk.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}
		if (tico [9] != null) {
			ti_pi = create ("timer(Clone)", tico [9]);
			ti_pi.transform.SetParent (timers.transform);
			ti_pi.transform.FindChild ("timer_case").GetComponent<MeshRenderer> ().material = m_pink;
			t_getobject (9, ti_pi, cf_pi);
			for (int i = 0; i < coils.transform.childCount; i++) {
				if (coils.transform.GetChild (i).name != "ss(Clone)") {
					if (coils.transform.GetChild (i).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "10-Pink (Instance)") {
						ti_pi.GetComponent<timer> ()._object = coils.transform.GetChild (i).GetChild (0).gameObject;					
					}
				}
			}
			for (int i = 0; i < warps.transform.childCount; i++) {
				if (warps.transform.GetChild(i).name=="pink") {
					ti_pi.GetComponent<timer> ()._object = warps.transform.GetChild(i).gameObject;
				}
			}
		}

		// keytimers
		for (int i = 0; i < ketico.Length; i++) {
			// Each keytimer's _object entries 0, 1 and 2 stand for red, green and blue keys. They
			// are filled in the same priority as timers: part first, then coil, then warp.
			GameObject kti = create ("keytimer(Clone)", ketico [i]);
			kti.transform.SetParent (keytimers.transform);

			// Unlike t_getobject, this tests the created object's own name, which Unity sets to
			// the source prefab's name followed by "(Clone)"; a part matching none of the seven
			// names is driven through its child 0.
			if (cf_keyred != null) {
				if (cf_keyred.name == "boost_left(Clone)" || cf_keyred.name == "boost_right(Clone)" || cf_keyred.name == "floater(Clone)" || cf_keyred.name == "gate(Clone)" || cf_keyred.name == "spine(Clone)" || cf_keyred.name == "spinehorizontal(Clone)" || cf_keyred.name == "warp(Clone)") {
					kti.GetComponent<keytimer> ()._object [0] = cf_keyred;
				} else {
					kti.GetComponent<keytimer> ()._object [0] = cf_keyred.transform.GetChild (0).gameObject;
				}
			}
			if (cf_keygreen != null) {
				if (cf_keygreen.name == "boost_left(Clone)" || cf_keygreen.name == "boost_right(Clone)" || cf_keygreen.name == "floater(Clone)" || cf_keygreen.name == "gate(Clone)" || cf_keygreen.name == "spine(Clone)" || cf_keygreen.name == "spinehorizontal(Clone)" || cf_keygreen.name == "warp(Clone)") {
					kti.GetComponent<keytimer> ()._object [1] = cf_keygreen;
				} else {
					kti.GetComponent<keytimer> ()._object [1] = cf_keygreen.transform.GetChild (0).gameObject;
				}
			}
			if (cf_keyblue != null) {
				if (cf_keyblue.name == "boost_left(Clone)" || cf_keyblue.name == "boost_right(Clone)" || cf_keyblue.name == "floater(Clone)" || cf_keyblue.name == "gate(Clone)" || cf_keyblue.name == "spine(Clone)" || cf_keyblue.name == "spinehorizontal(Clone)" || cf_keyblue.name == "warp(Clone)") {
					kti.GetComponent<keytimer> ()._object [2] = cf_keyblue;
				} else {
					kti.GetComponent<keytimer> ()._object [2] = cf_keyblue.transform.GetChild (0).gameObject;
				}
			}

			// A coil whose first renderer's material instance is named "Key1", "Key2" or "Key3"
			// plus " (Instance)" fills entry 0, 1 or 2, replacing a key part set above.
			for (int x = 0; x < coils.transform.childCount; x++) {
				if (coils.transform.GetChild (x).name != "ss(Clone)") {
					if (coils.transform.GetChild (x).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "Key1 (Instance)") {				
						kti.GetComponent<keytimer> ()._object [0] = coils.transform.GetChild (x).GetChild (0).gameObject;
					} else if (coils.transform.GetChild (x).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "Key2 (Instance)") {
						kti.GetComponent<keytimer> ()._object [1] = coils.transform.GetChild (x).GetChild (0).gameObject;
					} else if (coils.transform.GetChild (x).transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material.name == "Key3 (Instance)") {
						kti.GetComponent<keytimer> ()._object [2] = coils.transform.GetChild (x).GetChild (0).gameObject;
					}
				}
			}

			// Warps that loadwarps named with a key colour word fill the matching entry last, so
			// they win over both parts and coils.
			for (int w = 0; w < warps.transform.childCount; w++) {
				if (warps.transform.GetChild(w).name=="keyred") {
					kti.GetComponent<keytimer> ()._object [0] = warps.transform.GetChild(w).gameObject;
				} else if (warps.transform.GetChild(w).name=="keygreen") {
					kti.GetComponent<keytimer> ()._object [1] = warps.transform.GetChild(w).gameObject;
				} else if (warps.transform.GetChild(w).name=="keyblue") {
					kti.GetComponent<keytimer> ()._object [2] = warps.transform.GetChild(w).gameObject;
				}
			}
		}
	}
	// load keys
	void loadckeys(){
		// keco bounds the loop and ken supplies the create name at the same index; keys are placed
		// with no colour or linking.
		for (int i = 0; i < keco.Length; i++) {
			GameObject cl=create (ken [i], keco [i]);
			cl.transform.SetParent (keys.transform);
		}
	}
	// load warps
	void loadwarps(){
		for (int i = 0; i < warpco.Length; i++) {
			// Every warp comes from the same prefab; the colour word and ids, not a name array,
			// tell them apart.
			GameObject cl = create ("warp(Clone)", warpco [i]);
			// The name is replaced by the colour word before anything reads it. The timer scans
			// and the pairing loop below find warps by this name, so warps of the same colour
			// share a name.
			cl.name = warpc [i];
			cl.transform.SetParent (warps.transform);
			// id and to are stored on warpline and read back by the linking loop below.
			cl.GetComponent<warpline> ().id = bwarpid [i];
			cl.GetComponent<warpline> ().to = bwarpto [i];
			// "black" warps keep the prefab's loop setting and materials. Any other word turns
			// looping off, and a word outside the listed colours gets no tint.
			if (warpc [i] != "black") {
				cl.GetComponent<warp> ().isloop = false;
				if (warpc [i] == "red") {
					// materials returns a copy of the array, so slot 1 is changed on the copy and
					// the whole array is assigned back; changing an element alone would not reach
					// the renderer.
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_red;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "magenta") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_magenta;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "blue") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_blue;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "cyan") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_cyan;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "green") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_green;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "yellow") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_yellow;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "orange") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_orange;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "brown") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_brown;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "skin") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_skin;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "pink") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_pink;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "keyred") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_keyred;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "keygreen") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_keygreen;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				} else if (warpc [i] == "keyblue") {
					Material[] cl_materials = cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
					cl_materials [1] = m_keyblue;
					cl.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = cl_materials;
				}
			}
		}
		// Linking scans every child of the warps container, including any it held before this
		// load.
		for (int i = 0; i < warps.transform.childCount; i++) {
			for (int j = 0; j < warps.transform.childCount; j++) {
				// First pass: a warp whose to equals some warp's id targets that warp. If several
				// ids match, the last child wins, and a warp whose to equals its own id targets
				// itself.
				if (warps.transform.GetChild (i).GetComponent<warpline> ().to == warps.transform.GetChild (j).GetComponent<warpline> ().id) {
					warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
				}
			}
			// Second pass for coloured warps: every other warp with the same name becomes a mutual
			// target, replacing the id link. Example: red warps at children 0 and 2 end up
			// targeting each other. With three of one colour, the last assignments of the scan
			// decide. Black warps keep only the id link.
			if (warps.transform.GetChild (i).name == "red") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "red" && j != i) {						
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "magenta") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "magenta" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "blue") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "blue" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "cyan") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "cyan" && j != i) {						
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "green") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "green" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "yellow") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "yellow" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "orange") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "orange" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "brown") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "brown" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "skin") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "skin" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "pink") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "pink" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "keyred") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "keyred" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "keygreen") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "keygreen" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			} else if (warps.transform.GetChild (i).name == "keyblue") {
				for (int j = 0; j < warps.transform.childCount; j++) {
					if (warps.transform.GetChild (j).name == "keyblue" && j != i) {
						warps.transform.GetChild (i).GetComponent<warp> ().warptarget = warps.transform.GetChild (j).gameObject;
						warps.transform.GetChild (j).GetComponent<warp> ().warptarget = warps.transform.GetChild (i).gameObject;
					}
				}
			}
		}
	}
	// load coils
	void loadcoils(){
		GameObject cl;
		// Each coil is created, tinted, given id and to, and linked in one pass, so links can only
		// reach coils already in the container.
		for (int i = 0; i < coilco.Length; i++) {
			cl = create (coiln [i], coilco [i]);
			cl.transform.SetParent (coils.transform);
			// Colour and loop handling is skipped for "ss(Clone)" coils; they still get id, to and
			// linking below.
			if (coiln [i] != "ss(Clone)") {
				if (coilc [i] != "black") {
					// Any colour other than black turns off looping on child 0's movingplatform
					// and tints the three renderers under child 1. The timer scans later compare
					// this material by name.
					cl.transform.GetChild (0).GetComponent<movingplatform> ().isloop = false;
					if (coilc [i] == "red") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_red;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_red;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_red;
					} else if (coilc [i] == "magenta") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_magenta;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_magenta;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_magenta;
					} else if (coilc [i] == "blue") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_blue;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_blue;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_blue;
					} else if (coilc [i] == "cyan") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_cyan;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_cyan;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_cyan;
					} else if (coilc [i] == "green") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_green;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_green;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_green;
					} else if (coilc [i] == "yellow") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_yellow;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_yellow;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_yellow;
					} else if (coilc [i] == "orange") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_orange;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_orange;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_orange;
					} else if (coilc [i] == "brown") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_brown;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_brown;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_brown;
					} else if (coilc [i] == "skin") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_skin;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_skin;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_skin;
					} else if (coilc [i] == "pink") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_pink;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_pink;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_pink;
					} else if (coilc [i] == "keyred") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_keyred;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_keyred;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_keyred;
					} else if (coilc [i] == "keygreen") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_keygreen;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_keygreen;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_keygreen;
					} else if (coilc [i] == "keyblue") {
						cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_keyblue;
						cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_keyblue;
						cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_keyblue;
					}
				} else {
					// Black coils get m_black and keep the movingplatform's loop setting.
					cl.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = m_black;
					cl.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = m_black;
					cl.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = m_black;
				}
			}
			// coilline is read from the coil's root object, for "ss(Clone)" coils as well.
			cl.GetComponent<coilline> ().id = coilid [i];
			cl.GetComponent<coilline> ().to = coilto [i];
			// Zero means no destination. Otherwise every coil so far whose id equals coilto[i],
			// this coil included, sets the spine target, and with several matches the last one
			// wins. Example: coilto = {0, 1} with coilid = {1, 2} links the second coil to the
			// first. coilto = {2, 0} links nothing, because coil 2 does not exist yet when the
			// first coil looks.
			if (coilto [i] != 0) {
				for (int c = 0; c < coils.transform.childCount; c++) {
					if (coilto [i] == coils.transform.GetChild (c).GetComponent<coilline> ().id) {
						// The spine component sits at child 1 on "ss(Clone)" and at child 0, child
						// 1 on other coils. The target is child 1 of an "ss(Clone)" coil, or child
						// 0, child 1 of other coils.
						if (coiln [i] == "ss(Clone)") {
							if (coils.transform.GetChild (c).name == "ss(Clone)") {
								cl.transform.GetChild (1).GetComponent<movingspine> ().target = coils.transform.GetChild (c).GetChild (1);
							} else {
								cl.transform.GetChild (1).GetComponent<movingspine> ().target = coils.transform.GetChild (c).GetChild (0).transform.GetChild (1);
							}						
						} else if (coils.transform.GetChild (c).name == "ss(Clone)") {
							cl.transform.GetChild (0).GetChild (1).GetComponent<movingspine> ().target = coils.transform.GetChild (c).GetChild (1);
						} else {
							cl.transform.GetChild (0).GetChild (1).GetComponent<movingspine> ().target = coils.transform.GetChild (c).GetChild (0).transform.GetChild (1);
						}
					}
				}
			}
		}
		// Any spine left without a target after all coils load is deactivated. Coils named
		// "ss(Clone)" carry movingspine at child 1; any other coil is read at child 0, child 1.
		for (int i = 0; i < coils.transform.childCount; i++) {
			if (coils.transform.GetChild (i).name == "ss(Clone)") {
				if (coils.transform.GetChild (i).transform.GetChild (1).GetComponent<movingspine> ().target == null) {
					coils.transform.GetChild (i).transform.GetChild (1).gameObject.SetActive (false);
				}
			} else {
				if (coils.transform.GetChild (i).transform.GetChild (0).GetChild (1).GetComponent<movingspine> ().target == null) {
					coils.transform.GetChild (i).transform.GetChild (0).GetChild (1).gameObject.SetActive (false);
				}
			}
		}
	}
	// load texts
	void loadtexts(){
		// Each text comes from the "text(Clone)" prefab, placed at textco[i].
		for (int i = 0; i < textco.Length; i++) {
			GameObject cl = create ("text(Clone)", textco [i]);
			cl.transform.SetParent (texts.transform);
			// The label sits at child 0, child 0 of the copy; textt must have an entry for every
			// textco index.
			cl.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text=textt [i];
		}
	}
	// create new object function
	GameObject create (string name, string coordinate){
		// Strips the first and last characters and splits the rest on commas. Example: "(1.5, -2,
		// 3)" becomes "1.5, -2, 3", then "1.5", " -2" and " 3". Fewer than three parts throws an
		// index error, and extra parts are ignored.
		string[] ocoor = coordinate.Substring(1,(coordinate.Length-2)).Split(',');
		// float.Parse uses the current culture's number format and allows leading and trailing
		// white space, so the space after each comma is accepted.
		float x_co = float.Parse (ocoor [0]); // x coordinate
		float y_co = float.Parse (ocoor [1]); // y coordinate
		float z_co = float.Parse (ocoor [2]); // z coordinate
		Vector3 cor = new Vector3 (x_co, y_co, z_co);

		// The name must match exactly, "(Clone)" included. Each case pairs one prefab with a fixed
		// rotation, so the level data stores only position.
		switch (name) {
		case "acid_5x1(Clone)":
			return Instantiate (acid_5x1, cor, Quaternion.Euler (-90, 0, -90));
		case "acid_5x4.5(Clone)":
			return Instantiate (acid_5x4_5, cor, Quaternion.Euler (-90, 0, 90));
		case "acid_5x6(Clone)":
			return Instantiate (acid_5x6, cor, Quaternion.Euler (-90, 0, -90));
		case "acid_filling_5x1(Clone)":
			return Instantiate (acid_fill, cor, Quaternion.Euler (-90, 0, 90));
		case "static_filling_5x1(Clone)":
			return Instantiate (sf_5x1, cor, Quaternion.Euler (-90, 0, 90));
		case "static_filling_5x5(Clone)":
			return Instantiate (sf_5x5, cor, Quaternion.Euler (-90, 0, 90));
		case "static_filling_5x6(Clone)":
			return Instantiate (sf_5x6, cor, Quaternion.Euler(-90,0,90));
		case "static_filling_5xramp1(Clone)":
			return Instantiate (sf_r1, cor, Quaternion.Euler(90,-90,0));
		case "static_filling_5xramp2(Clone)":
			return Instantiate (sf_r2, cor, Quaternion.Euler(0,-90,0));
		case "static_filling_5xramp3(Clone)":
			return Instantiate (sf_r3, cor, Quaternion.Euler(180,-90,0));
		case "static_filling_5xramp4(Clone)":
			return Instantiate (sf_r4, cor, Quaternion.Euler(270,-90,0));
		case "static_platform_5x1(Clone)":
			return Instantiate (sp_5x1, cor, Quaternion.Euler(-90,0,-90));
		case "static_platform_5x6(Clone)":
			return Instantiate (sp_5x6, cor, Quaternion.Euler(-90,0,-90));
		case "static_ramp_left_10x7(Clone)":
			return Instantiate (sr_l, cor, Quaternion.Euler(0,0,0));
		case "static_ramp_right_10x7(Clone)":
			return Instantiate (sr_r, cor, Quaternion.Euler(0,0,0));
		case "text(Clone)":
			return Instantiate (text, cor, Quaternion.Euler(0,0,0));
		
		case "atpoint(Clone)":
			return Instantiate (atp, cor, Quaternion.Euler(-90,0,-90));
		case "boost_left(Clone)":
			return Instantiate (boost_left, cor, Quaternion.Euler(0,180,0));
		case "boost_right(Clone)":
			return Instantiate (boost_right, cor, Quaternion.Euler(0,180,0));
		
		case "exitleft(Clone)":
			return Instantiate (exitleft, cor, Quaternion.Euler(90,0,180));
		case "exitright(Clone)":
			return Instantiate (exitright, cor, Quaternion.Euler(-90,180,0));
		
		case "floater(Clone)":
			return Instantiate (floater, cor, Quaternion.Euler (-90, 180, 0));
		case "gate(Clone)":
			return Instantiate (gate, cor, Quaternion.Euler (0,90,0));
		case "keyblue(Clone)":
			return Instantiate (keyblue, cor, Quaternion.Euler (75,90,90));
		case "keyboxblue(Clone)":
			return Instantiate (keyboxblue, cor, Quaternion.Euler (0,0,0));
		case "keyboxgreen(Clone)":
			return Instantiate (keyboxgreen, cor, Quaternion.Euler (0,0,0));
		case "keyboxred(Clone)":
			return Instantiate (keyboxred, cor, Quaternion.Euler (0,0,0));
		case "keygreen(Clone)":
			return Instantiate (keygreen, cor, Quaternion.Euler (75,90,90));
		case "keyred(Clone)":
			return Instantiate (keyred, cor, Quaternion.Euler (75,90,90));
		case "keytimer(Clone)":
			return Instantiate (keytimer, cor, Quaternion.Euler (-90, -90, 0));
		
		case "mp_-30(Clone)":
			return Instantiate (mp_30, cor, Quaternion.Euler (0,0,0));
		case "mp_0-3(Clone)":
			return Instantiate (mp0_3, cor, Quaternion.Euler (0,0,0));
		case "mp_03(Clone)":
			return Instantiate (mp03, cor, Quaternion.Euler (0,0,0));
		case "mp_30(Clone)":
			return Instantiate (mp30, cor, Quaternion.Euler (0,0,0));
		case "ms_-30(Clone)":
			return Instantiate (ms_30, cor, Quaternion.Euler (0,0,0));
		case "ms_0-3(Clone)":
			return Instantiate (ms0_3, cor, Quaternion.Euler (0,0,0));
		case "ms_03(Clone)":
			return Instantiate (ms03, cor, Quaternion.Euler (0,0,0));
		case "ms_30(Clone)":
			return Instantiate (ms30, cor, Quaternion.Euler (0,0,0));
		case "ph(Clone)":
			return Instantiate (ph, cor, Quaternion.Euler (0,0,0));
		case "ph_-30(Clone)":
			return Instantiate (ph_30, cor, Quaternion.Euler (0,0,0));
		case "ph_0-3(Clone)":
			return Instantiate (ph0_3, cor, Quaternion.Euler (0,0,0));
		case "ph_03(Clone)":
			return Instantiate (ph03, cor, Quaternion.Euler (0,0,0));
		case "ph_30(Clone)":
			return Instantiate (ph30, cor, Quaternion.Euler (0,0,0));
		case "spine(Clone)":
			return Instantiate (spine, cor, Quaternion.Euler (-90, 180, 0));
		case "spinehorizontal(Clone)":
			return Instantiate (spineh, cor, Quaternion.Euler(-180,270,-90));
		case "ss(Clone)":
			return Instantiate (ss, cor, Quaternion.Euler (0,0,0));
		case "t_-30(Clone)":
			return Instantiate (t_30, cor, Quaternion.Euler (0,0,0));
		case "t_0-3(Clone)":
			return Instantiate (t0_3, cor, Quaternion.Euler (0,0,0));
		case "t_03(Clone)":
			return Instantiate (t03, cor, Quaternion.Euler (0,0,0));
		case "t_30(Clone)":
			return Instantiate (t30, cor, Quaternion.Euler (0,0,0));
		case "timer(Clone)":
			return Instantiate (timer, cor, Quaternion.Euler (-90, 0, -90));
		case "warp(Clone)":
			return Instantiate (warp, cor, Quaternion.Euler (0,180,0));
		// Null comes back for any other name, and every caller reads transform on the result right
		// away, so an unknown name stops the rest of the load with an exception after this log
		// line.
		default:
			Debug.Log ("cl/create failed - unknown object.");
			return null;
		}
	}

	/// <summary>
	/// Tints a functional part according to its slot's name in cfun, putting the material in a
	/// different place per kind; a name matching no branch, such as a static piece, is left
	/// untinted.
	/// </summary>
	void cf_givecolor(int order, GameObject cf, Material color){
		if (cfun [order] == "boost_right(Clone)" || cfun [order] == "boost_left(Clone)" || cfun [order] == "floater(Clone)" || cfun [order] == "warp(Clone)") {
			// materials is a copied array, so slot 1 is replaced on the copy and written back.
			Material[] mats = cf.transform.GetChild (0).GetComponent<MeshRenderer> ().materials;
			mats [1] = color;
			cf.transform.GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
		} else if (cfun [order] == "gate(Clone)") {
			// Gate: children 4 and 7 get the colour as their single material. Child 5's material
			// array, with slot 0 replaced, is written to both child 5 and child 6, so child 6 also
			// takes child 5's other materials.
			Material[] keybox_mat = cf.transform.GetChild (5).GetComponent<MeshRenderer> ().materials;
			keybox_mat [0] = color;
			cf.transform.GetChild (4).GetComponent<MeshRenderer> ().material = color;
			cf.transform.GetChild (7).GetComponent<MeshRenderer> ().material = color;
			cf.transform.GetChild (5).GetComponent<MeshRenderer> ().materials = keybox_mat;
			cf.transform.GetChild (6).GetComponent<MeshRenderer> ().materials = keybox_mat;
		} else if (cfun [order] == "mp_-30(Clone)" || cfun [order] == "mp_0-3(Clone)" || cfun [order] == "mp_03(Clone)" || cfun [order] == "mp_30(Clone)" || cfun [order] == "ms_-30(Clone)" || cfun [order] == "ms_0-3(Clone)" || cfun [order] == "ms_03(Clone)" || cfun [order] == "ms_30(Clone)" || cfun [order] == "ph_-30(Clone)" || cfun [order] == "ph_0-3(Clone)" || cfun [order] == "ph_03(Clone)" || cfun [order] == "ph_30(Clone)" || cfun [order] == "t_-30(Clone)" || cfun [order] == "t_0-3(Clone)" || cfun [order] == "t_03(Clone)" || cfun [order] == "t_30(Clone)") {
			// Platform kinds: the three renderers under child 1 take the colour, the same layout
			// loadcoils tints.
			cf.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().material = color;
			cf.transform.GetChild (1).GetChild (1).GetComponent<MeshRenderer> ().material = color;
			cf.transform.GetChild (1).GetChild (2).GetComponent<MeshRenderer> ().material = color;
		} else if (cfun [order] == "spine(Clone)" || cfun [order] == "spinehorizontal(Clone)") {
			// Spines: the array read from child 0, child 0, with slot 1 replaced, is written to
			// that renderer and to child 1, child 0, so both renderers end with the same
			// materials.
			Material[] mats = cf.transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().materials;
			mats [1] = color;
			cf.transform.GetChild (0).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
			cf.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().materials = mats;
		}
	}
	/// <summary>
	/// Turns off looping on a functional part according to its cfun name: boosts, floaters, warps
	/// and gates have the component on the root, platform kinds on child 0. Spine names and any
	/// other name leave the part unchanged.
	/// </summary>
	void cf_falseloop(int order, GameObject cf){
		if (cfun [order] == "boost_right(Clone)" || cfun [order] == "boost_left(Clone)") {
			cf.GetComponent<boostzone> ().isloop = false;
		} else if (cfun [order] == "floater(Clone)") {
			cf.GetComponent<floater> ().isloop = false;
		}else if (cfun [order] == "warp(Clone)") {
			cf.GetComponent<warp> ().isloop = false;
		}else if (cfun [order] == "gate(Clone)") {
			cf.GetComponent<gate> ().isloop = false;
		}else if (cfun [order] == "mp_-30(Clone)" || cfun [order] == "mp_0-3(Clone)"  ||  cfun [order] == "mp_03(Clone)" ||  cfun [order] == "mp_30(Clone)" ||  cfun [order] == "ms_-30(Clone)" ||  cfun [order] == "ms_0-3(Clone)" ||  cfun [order] == "ms_03(Clone)" ||  cfun [order] == "ms_30(Clone)" ||  cfun [order] == "ph_-30(Clone)" ||  cfun [order] == "ph_0-3(Clone)" ||  cfun [order] == "ph_03(Clone)" ||  cfun [order] == "ph_30(Clone)" ||  cfun [order] == "t_-30(Clone)" ||  cfun [order] == "t_0-3(Clone)" ||  cfun [order] == "t_03(Clone)" ||  cfun [order] == "t_30(Clone)") {
			cf.transform.GetChild (0).GetComponent<movingplatform> ().isloop = false;
		}
	}
	/// <summary>
	/// Chooses what a timer drives from the part in the same slot. Boost, floater, gate, spine and
	/// warp kinds are driven whole, platform kinds through child 0, and any other name leaves
	/// _object as the timer prefab had it.
	/// </summary>
	void t_getobject(int order, GameObject t, GameObject cf){
		if (cfun [order] == "boost_left(Clone)" || cfun [order] == "boost_right(Clone)" || cfun [order] == "floater(Clone)" || cfun [order] == "gate(Clone)" || cfun [order] == "spine(Clone)" || cfun [order] == "spinehorizontal(Clone)" || cfun [order] == "warp(Clone)") {
			t.GetComponent<timer> ()._object = cf;
		} else if (cfun [order] == "mp_-30(Clone)" || cfun [order] == "mp_0-3(Clone)" || cfun [order] == "mp_03(Clone)" || cfun [order] == "mp_30(Clone)" || cfun [order] == "ms_-30(Clone)" || cfun [order] == "ms_0-3(Clone)" || cfun [order] == "ms_03(Clone)" || cfun [order] == "ms_30(Clone)" || cfun [order] == "ph_-30(Clone)" || cfun [order] == "ph_0-3(Clone)" || cfun [order] == "ph_03(Clone)" || cfun [order] == "ph_30(Clone)" || cfun [order] == "t_-30(Clone)" || cfun [order] == "t_0-3(Clone)" || cfun [order] == "t_03(Clone)" || cfun [order] == "t_30(Clone)") {
			// Child 0 is the object whose movingplatform cf_falseloop changed, so the timer and
			// the loop setting act on the same object.
			t.GetComponent<timer> ()._object = cf.transform.GetChild (0).gameObject;
		}
	}
}
