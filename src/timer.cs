/*
 * A trigger zone the player uses to spend seconds. While the player is inside, a number key,
 * controller button, d-pad direction or right-stick choice made while holding the shift axis calls
 * trig with 1 to 9. trig takes that many seconds from the Manager's pool, plays the start sound,
 * tints the player by the case colour and schedules doit after the same delay. count updates the
 * on-screen countdown each frame and frees the timer when it ends or the linked object is busy.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class timer : MonoBehaviour
{
    public AudioClip audio_start;
    public AudioClip audio_finish;

    manager manager;
    private SteamStatsAndAchievements statsandachievements;

    public Text counttext;

    public GameObject _object;
    /// <summary>
    /// Seconds left on the display. trig sets it to the chosen amount, and count reduces it each
    /// frame.
    /// </summary>
    private float countdown;
    /// <summary>
    /// True from trig until count sees the countdown end or the linked object busy. New triggers
    /// are blocked meanwhile.
    /// </summary>
    private bool isduingit;

    bool actable;
    GameObject player;

    int sendsec;

    void Start()
    {

        manager = GameObject.Find("Manager").GetComponent<manager>();
        player = GameObject.Find("AT-38");

        statsandachievements = GameObject.Find("Manager").GetComponent<SteamStatsAndAchievements>();

    }
    void Update()
    {

        // count runs first, so a countdown that ended this frame frees the timer before input is
        // read.
        count();

        if (player.GetComponent<noclip>().enabledd)
        {
            actable = false;
        }

        if (actable)
        {
            //show the secondpointer, also controller
            if (Input.GetAxis("shift") > 0 && !isduingit && !isbusy() && !uicontroller.ispaused && !GameObject.Find("Manager").transform.GetChild(0).FindChild("controllerkeyinput").gameObject.active)
            {
                sendsec = 0;

                manager.transform.FindChild("ui").GetComponent<controllerinput>().actable = true;

                float xv = Input.GetAxis("rightstickx");
                float yv = Input.GetAxis("rightsticky");

                if (xv != 0 || yv != 0)
                {
                    // Atan2 gives degrees from -180 to 180, with 0 along positive x. x 1, y 0
                    // gives 0 and so 3; x 0, y -1 gives -90 and so 1; x -1, y 0 gives 180 and so
                    // 8.
                    float angle = Mathf.Atan2(yv, xv) * Mathf.Rad2Deg;
                    // The ranges meet or overlap at their edges. The earlier branch wins, so -70
                    // gives 1 and not 2.
                    if (angle >= -110 && angle <= -69)
                    {
                        sendsec = 1;
                    }
                    else if (angle >= -70 && angle <= -29)
                    {
                        sendsec = 2;
                    }
                    else if (angle >= -30 && angle <= 9)
                    {
                        sendsec = 3;
                    }
                    else if (angle > 9 && angle <= 49)
                    {
                        sendsec = 4;
                    }
                    else if (angle > 49 && angle <= 89)
                    {
                        sendsec = 5;
                    }
                    else if (angle > 89 && angle <= 129)
                    {
                        sendsec = 6;
                    }
                    else if (angle > 129 && angle <= 169)
                    {
                        sendsec = 7;
                    }
                    else if (angle > 169 || angle <= -149)
                    {
                        sendsec = 8;
                    }
                    else if (angle >= -150 && angle < -110)
                    {
                        // The branch for 8 runs first and takes -149 and below, so -150 gives 8.
                        // That leaves 9 only angles above -149 and below -110, and -110 itself
                        // gives 1.
                        sendsec = 9;
                    }
                }
                else
                {
                    sendsec = 0;
                }
            }
            //send secpointer
            else if (sendsec != 0)
            {
                // Fires on the first frame the hold conditions fail with a choice pending, usually
                // when the shift axis is released. The overlay is then switched off again.
                trig(sendsec);
                sendsec = 0;
                manager.transform.FindChild("ui").GetComponent<controllerinput>().actable = false;
            }


            //check keyboard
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
            else if (Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.Keypad6) || Input.GetAxis("dpadv") > 0)
            {

                // The d-pad is read as an axis rather than a key press, so while held it calls
                // trig every frame and starts again as soon as the timer is idle.
                trig(6);

            }
            else if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7) || Input.GetAxis("dpadh") > 0)
            {

                trig(7);

            }
            else if (Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.Keypad8) || Input.GetAxis("dpadv") < 0)
            {

                trig(8);

            }
            else if (Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.Keypad9) || Input.GetAxis("dpadh") < 0)
            {

                trig(9);

            }
        }
    }

    bool isbusy()
    {
        // With no linked object, the timer is never busy.
        if (_object == null)
        {
            return false;
        }
        else
        {
            return _object.GetComponent<_objectstatus>().isbusy;
        }

    }


    /// <summary>
    /// doit is called by Invoke after the chosen delay. With no linked object nothing runs, but the
    /// finish sound and colour reset still happen. The material name picks which colour to reset
    /// on the player.
    /// </summary>
    void doit()
    {
        if (_object != null)
        {
            _object.SendMessage("run");
        }


        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfxvolume");
        GetComponent<AudioSource>().clip = audio_finish;
        GetComponent<AudioSource>().Play();


        // Renderer.material returns this renderer's own material instance, whose name carries the
        // " (Instance)" suffix matched below. Any other name leaves the player's colour unchanged.
        switch (transform.FindChild("timer_case").GetComponent<MeshRenderer>().material.name)
        {
            case "1-Red (Instance)":
                player.GetComponent<abpcolor>().resetc("red");
                break;
            case "2-Magenta (Instance)":
                player.GetComponent<abpcolor>().resetc("magenta");
                break;
            case "3-Blue (Instance)":
                player.GetComponent<abpcolor>().resetc("blue");
                break;
            case "4-Cyan (Instance)":
                player.GetComponent<abpcolor>().resetc("cyan");
                break;
            case "5-Green (Instance)":
                player.GetComponent<abpcolor>().resetc("green");
                break;
            case "6-Yellow (Instance)":
                player.GetComponent<abpcolor>().resetc("yellow");
                break;
            case "7-Orange (Instance)":
                player.GetComponent<abpcolor>().resetc("orange");
                break;
            case "8-Brown (Instance)":
                player.GetComponent<abpcolor>().resetc("brown");
                break;
            case "9-Skin (Instance)":
                player.GetComponent<abpcolor>().resetc("skin");
                break;
            case "10-Pink (Instance)":
                player.GetComponent<abpcolor>().resetc("pink");
                break;
            default:
                break;
        }

    }


    void count()
    {
        // The display rounds up: 2.3 seconds left shows "3", and 0.2 shows "1".
        if (countdown > 0 && !isbusy())
        {
            countdown -= Time.deltaTime;
            counttext.text = System.Math.Ceiling(countdown).ToString();
        }
        else if (isbusy())
        {
            // While the linked object is busy, the display shows 0 and the timer counts as free.
            // The doit call already scheduled by Invoke is not cancelled here, so it still runs at
            // its time.
            countdown = 0;
            counttext.text = System.Math.Ceiling(countdown).ToString();
            isduingit = false;
        }
        else if (countdown <= 0 && !isbusy())
        {
            isduingit = false;
            counttext.text = "-";

        }
    }

    void trig(int a)
    {
        // All four must hold: not running, linked object not busy, enough seconds in the pool and
        // game not paused. For example, trig(4) with 10 seconds left leaves 6, counts down from 4
        // and runs doit four seconds later.
        if (!isduingit && !isbusy() && manager.secondsleft >= a && !uicontroller.ispaused)
        {
            manager.secondsleft -= a;
            Invoke("doit", a);
            countdown = a;
            isduingit = true;

            GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfxvolume");
            GetComponent<AudioSource>().clip = audio_start;
            GetComponent<AudioSource>().Play();

            // The amount goes to the player object through SendMessage, so any component on it
            // with a showsecpointer method receives it.
            player.SendMessage("showsecpointer", a);


            switch (transform.FindChild("timer_case").GetComponent<MeshRenderer>().material.name)
            {
                case "1-Red (Instance)":
                    player.GetComponent<abpcolor>().getnextc("red");
                    break;
                case "2-Magenta (Instance)":
                    player.GetComponent<abpcolor>().getnextc("magenta");
                    break;
                case "3-Blue (Instance)":
                    player.GetComponent<abpcolor>().getnextc("blue");
                    break;
                case "4-Cyan (Instance)":
                    player.GetComponent<abpcolor>().getnextc("cyan");
                    break;
                case "5-Green (Instance)":
                    player.GetComponent<abpcolor>().getnextc("green");
                    break;
                case "6-Yellow (Instance)":
                    player.GetComponent<abpcolor>().getnextc("yellow");
                    break;
                case "7-Orange (Instance)":
                    player.GetComponent<abpcolor>().getnextc("orange");
                    break;
                case "8-Brown (Instance)":
                    player.GetComponent<abpcolor>().getnextc("brown");
                    break;
                case "9-Skin (Instance)":
                    player.GetComponent<abpcolor>().getnextc("skin");
                    break;
                case "10-Pink (Instance)":
                    player.GetComponent<abpcolor>().getnextc("pink");
                    break;
                default:
                    break;
            }

            statsandachievements.spendseconds(a);
        }
        else if (manager.secondsleft < a && !isduingit && !isbusy())
        {
            // Warns only when nothing is running and the linked object is not busy. The pause flag
            // is not checked on this branch.
            manager.transform.FindChild("ui").SendMessage("warn", "Not enough seconds.");
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Clearing a stale stick choice on entry keeps it from firing on the first frame
            // inside. Exit leaves sendsec as it is, but with actable false it cannot fire.
            sendsec = 0;
            actable = true;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Leaving switches the controller input overlay off in case the player walked out
            // while choosing.
            manager.transform.FindChild("ui").GetComponent<controllerinput>().actable = false;
            actable = false;
        }
    }
}
