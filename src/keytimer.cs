/*
 * A key box that runs one of three targets after a delay the player pays for in seconds. While the
 * player is inside, setcolors slots a held key into status, and Update turns number keys, buttons,
 * the dpad or the right stick held with shift into a delay from 1 to 9. trig takes that many
 * seconds from manager.secondsleft and uses Invoke to call doit after the same delay; doit sends
 * "run" to the chosen target. count drives the countdown text and clears isduingit.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class keytimer : MonoBehaviour 
{
	/// <summary>
	/// 0 means the box is empty; 1 to 3 name the inserted key, and status-1 indexes _object, so 2
	/// selects _object[1].
	/// </summary>
	private int status;
	/// <summary>
	/// Becomes true only when the player enters the trigger, and Update clears it on every frame
	/// that noclip is enabled.
	/// </summary>
	private bool actable;

	public Material white;
	public Material red;
	public Material green;
	public Material blue;

	private keymanager keymanager;

	public AudioClip audio_start;
	public AudioClip audio_finish;
	
	/// <summary>
	/// Targets for keys 1 to 3 in order; each needs an _objectstatus and must accept "run".
	/// </summary>
	public GameObject[] _object=new GameObject[3];
	private manager manager;
	private SteamStatsAndAchievements statsandachievements;

	public Text counttext;
	private float countdown = 0;
	/// <summary>
	/// Set by trig and cleared by count; while it is set, trig refuses new runs and setcolors
	/// refuses key swaps.
	/// </summary>
	private bool isduingit = false;
	private GameObject player;
	/// <summary>
	/// The stick choice from 1 to 9, kept while shift is held and sent once shift is released; 0
	/// means nothing is pending.
	/// </summary>
	private int sendsec;

	void Start ()
	{
		manager=GameObject.Find("Manager").GetComponent<manager>();
		player=GameObject.Find("AT-38");
		statsandachievements = GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>();
		keymanager=GameObject.Find("Manager").GetComponent<keymanager>();
	}

	void Update () 
	{
		// count runs before the actable check, so the countdown keeps ticking after the player
		// leaves.
		count();
		if (player.GetComponent<noclip>().enabledd==true)
			actable=false;

		if (actable==true)
		{
			setcolors();
			if (status > 0)
			{
				// The stick is sampled on every frame that shift is held, so the value sent comes
				// from the last frame before release; centring the stick first resets the value to
				// 0 and nothing is sent.
				if (Input.GetAxis("shift")>0 && isduingit==false && isbusy()==false)
				{
					sendsec=0;
					manager.transform.FindChild("ui").GetComponent<controllerinput>().actable=true;				
					float axisx=Input.GetAxis ("rightstickx");
					float axisy=Input.GetAxis ("rightsticky");
					if (axisx != 0 || axisy !=0)
					{
						// Angle in degrees from -180 to 180, with 0 at +x. Adjacent ranges meet or
						// share a degree and the first match wins. Example: stick (0.7, 0.7) gives
						// 45, so it sends 4.
						float value = Mathf.Atan2(axisy,axisx)*Mathf.Rad2Deg;
						if (value >= -110 && value <= -69)
							sendsec=1;
						else if (value >= -70 && value <= -29)
							sendsec=2;
						else if (value >= -30 && value <= 9)
							sendsec=3;
						else if (value > 9 && value <= 49)
							sendsec=4;
						else if (value > 49 && value <= 89)
							sendsec=5;
						else if (value > 89 && value <= 129)
							sendsec=6;
						else if (value > 129 && value <= 169)
							sendsec=7;
						else if (value > 169 || value <= -149)
							sendsec=8;
						else if (value >= -150 && value < -110)
							sendsec=9;
					}
					else
						sendsec=0;
				}
				else if (sendsec !=0)
				{
					// Reached on the first frame the shift branch stops applying; sendsec is
					// cleared so the choice fires once.
					trig(sendsec);
					sendsec=0;
					manager.transform.FindChild("ui").GetComponent<controllerinput>().actable=false;
				}

				// Only the first match in the chain fires each frame. The dpad axes are read as
				// held, not pressed, so holding one calls trig every frame, and trig refuses those
				// later calls while isduingit is set.
				if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Keypad1) || Input.GetKeyDown(KeyCode.JoystickButton2))
				{
					trig(1);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Keypad2) || Input.GetKeyDown(KeyCode.JoystickButton3))
				{
					trig(2);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.JoystickButton1))
				{
					trig(3);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.JoystickButton4))
				{
					trig(4);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.Keypad5) || Input.GetKeyDown(KeyCode.JoystickButton5))
				{
					trig(5);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6) || Input.GetAxis("dpadv")>0)
				{
					trig(6);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7) || Input.GetAxis("dpadh")>0)
				{
					trig(7);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8) || Input.GetAxis("dpadv")<0)
				{
					trig(8);
				}
				else if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9) || Input.GetAxis("dpadh")<0)
				{
					trig(9);
				}
			}
		}
	}
	
	/// <summary>
	/// R, F and C insert key 1, 2 or 3 if the player holds it, its target is idle and no countdown
	/// runs, so the target paid for is the one that runs. Any key already in the box goes back to
	/// the player first. Each insert returns, so at most one insert happens per frame. E takes the
	/// key out.
	/// </summary>
	void setcolors()
	{
		if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Joystick1Button8))
		{
			if (keymanager.key1==true && _object[0].GetComponent<_objectstatus>().isbusy==false && isduingit==false)
			{
				if (status == 2)
				{
					keymanager.key2=true;
				}
				else if (status == 3)
				{
					keymanager.key3=true;
				}
				keymanager.key1=false;
				status=1;
				transform.GetChild(0).GetComponent<MeshRenderer>().material = red;
				transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material = red;
				transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
				keymanager.updategui();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.Joystick1Button6))
		{
			if (keymanager.key2==true && _object[1].GetComponent<_objectstatus>().isbusy==false && isduingit==false)
			{
				if (status == 1)
				{
					keymanager.key1=true;
				}
				else if (status == 3)
				{
					keymanager.key3=true;
				}
				keymanager.key2=false;
				status=2;
				transform.GetChild(0).GetComponent<MeshRenderer>().material = green;
				transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material = green;
				transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
				keymanager.updategui();
				return;
			}
		}
		if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Joystick1Button9))
		{
			if (keymanager.key3==true && _object[2].GetComponent<_objectstatus>().isbusy==false && isduingit==false)
			{
				if (status == 1)
				{
					keymanager.key1=true;
				}
				else if (status == 2)
				{
					keymanager.key2=true;
				}
				keymanager.key3=false;
				status=3;
				transform.GetChild(0).GetComponent<MeshRenderer>().material = blue;
				transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material = blue;
				transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
				keymanager.updategui();
				return;
			}
		}
		// Removal has no countdown or busy check; if a run is pending, doit then finds status 0
		// and only resets the player colour.
		if (Input.GetKeyDown(KeyCode.E) || Input.GetAxis("camcontrol")>0)
		{
			if (status == 1)
			{
				keymanager.key1=true;
			}
			else if (status == 2)
			{
				keymanager.key2=true;
			}
			else if (status == 3)
			{
				keymanager.key3=true;
			}
			keymanager.updategui();
			status=0;
			transform.GetChild(0).GetComponent<MeshRenderer>().material = white;
			transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		}
	}
	bool isbusy()
	{
		// An empty box counts as idle; otherwise the inserted key's target reports its own state.
		if(status==0)
			return false;
		else
			return _object[status-1].GetComponent<_objectstatus>().isbusy;
	}
	void doit()
	{
		// Called by Invoke from trig; status is read when doit fires, not when trig ran.
		if (status > 0)
		{
			_object[status-1].SendMessage("run");
			gameObject.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfxvolume");
			gameObject.GetComponent<AudioSource>().clip = audio_finish;
			gameObject.GetComponent<AudioSource>().Play();
		}
		player.GetComponent<abpcolor>().resetc("key");
	}
	void count()
	{
		// Example: trig(3) sets countdown to 3, and 1.2 s later the text shows Ceiling(1.8) = 2.
		// At 0 the text becomes "-" and isduingit clears, and if the target turns busy first, the
		// countdown drops to 0 at once.
		if (countdown>0 && isbusy()==false)
		{	
			countdown-= Time.deltaTime;
			counttext.text = Math.Ceiling(countdown).ToString();
		}
		else if (isbusy()==true)
		{	
			countdown=0;
			counttext.text = Math.Ceiling(countdown).ToString();
			isduingit=false;
		}
		else if (countdown <= 0 &&  isbusy()==false)
		{
			isduingit=false;	
			counttext.text = "-";
		}
	}
	void trig(int a)
	{
		// A run needs no countdown in progress, an idle target, enough seconds and no pause.
		// Example: with 5 seconds left, trig(3) leaves 2 and runs the target 3 s later.
		if (isduingit==false && isbusy()==false && manager.secondsleft >= a && uicontroller.ispaused == false)
		{
			manager.secondsleft-= a;
			Invoke("doit",a);
			countdown=a;
			isduingit=true;
			gameObject.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfxvolume");
			gameObject.GetComponent<AudioSource>().clip = audio_start;
			gameObject.GetComponent<AudioSource>().Play();
			player.SendMessage("showsecpointer", a);
			// The player colour follows the name of the case material instance; any other name
			// leaves it unchanged.
			switch (transform.FindChild("case").GetComponent<MeshRenderer>().materials[0].name)
			{
			case "Key1 (Instance)":
				player.GetComponent<abpcolor>().getnextc("keyred");
				break;
			case "Key2 (Instance)":
				player.GetComponent<abpcolor>().getnextc("keygreen");
				break;
			case "Key3 (Instance)":
				player.GetComponent<abpcolor>().getnextc("keyblue");
				break;
			}
			statsandachievements.spendseconds(a);
		}
		else if (manager.secondsleft < a && isduingit==false && isbusy()==false)
		{
			// Warns only when a shortage of seconds is the sole reason for refusing.
			manager.transform.FindChild("ui").SendMessage("warn","Not enough seconds.");
		}
	}
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag=="Player")
		{
			// Clears any stick choice left from an earlier visit.
			sendsec = 0;
			actable=true;
		}
	}
	void OnTriggerExit2D(Collider2D col)
	{
		if (col.gameObject.tag=="Player")
		{
			// Both controller input helpers are switched off, so leaving while choosing does not
			// leave them active.
			manager.transform.FindChild("ui").GetComponent<controllerinput>().actable=false;
			manager.transform.FindChild("ui").GetComponent<controllerkeyinput>().actable=false;
			actable=false;
		}
	}
}
