/*
 * Drives a player object's look and camera each frame: it turns the body to face the "move" input,
 * plays an idle animation after 30 seconds without keys, and moves a camera pivot to a target
 * point, pulling it back while Tab or the "camcontrol" axis is held under a perspective camera.
 * die either calls the manager's topoint while a current point above zero and seconds remain, or
 * otherwise breaks the rig into a loose physics wreck and passes the killer to the UI. A 0.1 s
 * coroutine blocks a second topoint death straight after the first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class animationcontroller : MonoBehaviour
{
    public GameObject body;
    public bool lookright = true;
    public GameObject bodyturner;
    public GameObject campos;
    public GameObject campivot;
    public GameObject wheel;
    public GameObject radar;
    public Canvas secpointer;
    public Text secpointertext;

    private Animator bodyanim;
    private Animator turner;
    private AudioSource audio;
    private Rigidbody2D rb;
    public bool died;
    public GameObject dead38;
    float idlef;
    bool candie = true;
    public static bool fast = false;
    private Vector3 camvector;
    private bool tabcontrol;

    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        bodyanim = body.GetComponent<Animator>();
        turner = bodyturner.GetComponent<Animator>();
        audio = gameObject.GetComponent<AudioSource>();
        // camvector keeps its z between frames, because camcontrol overwrites only x and y before
        // applying it.
        camvector = campivot.transform.position;
        camvector.z = -2;
        fast = true;
    }


    void Update()
    {
        idle();
        rotation();
        if (!died)
        {
            camcontrol();
        }
    }


    void rotation()
    {
        // The 0.1 dead zone and the lookright flag mean a turn animation starts only when the
        // input direction changes, not on every frame.
        if (Input.GetAxis("move") > 0.1f && lookright == false)
        {
            turner.Play("turnright");
            lookright = true;
        }
        else if (Input.GetAxis("move") < -0.1f && lookright == true)
        {
            turner.Play("turnleft");

            lookright = false;
        }
    }


    void camcontrol()
    {
        camvector.x = campos.transform.position.x;
        camvector.y = campos.transform.position.y;
        campivot.transform.position = camvector;
        // Zeroing the rotation stops the pivot from taking on any rotation from its parent.
        campivot.transform.eulerAngles = new Vector3(0, 0, 0);
        if ((Input.GetKey(KeyCode.Tab) || Input.GetAxis("camcontrol")>0)
            && GameObject.Find("MainCamera").GetComponent<Camera>().orthographic == false)
        {
            // The z written here is applied on the next call, so the zoom lags input by one frame.
            camvector.z = -6;
        }
        else
        {
            camvector.z = -2;
        }
    }


    IEnumerator diecd()
    {
        yield return new WaitForSeconds(0.1f);
        candie = true;
    }


    public void die(string killer)
    {
        // candie stays false for 0.1 s after a topoint death, so several hits at once count only
        // once.
        if (!died && candie)
        {
            // Both values must be above zero; with currentpoint at 0, for example, death is final
            // even with time left.
            if (GameObject.Find("Manager").GetComponent<atpointmanager>().currentpoint > 0
                && GameObject.Find("Manager").GetComponent<manager>().secondsleft > 0)
            {
                gameObject.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfxvolume");
                audio.Play();
                candie = false;
                // The wreck takes the first child's y rotation so it faces the same way as the
                // body.
                Instantiate(dead38, transform.position, Quaternion.Euler(
                  0,
                  transform.GetChild(0).localEulerAngles.y,
                  0));
                GameObject.Find("Manager").GetComponent<atpointmanager>().topoint();
                transform.GetChild(1).transform.localPosition = new Vector3(0, -0.295f, 0);
                StartCoroutine(diecd());
                GetComponent<playercontroller>().l_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
                GetComponent<playercontroller>().r_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
            }
            else
            {
                gameObject.tag = "Untagged";

                transform.FindChild("wheel").name = 1 + "";

                // Setting died stops camcontrol in Update and makes any later call to die do
                // nothing.
                died = true;
                GetComponent<playercontroller>().enabled = false;
                gameObject.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("sfxvolume");
                audio.Play();

                turner.Stop();
                radar.GetComponent<Animator>().Stop();
                campivot.transform.SetParent(null);
                bodyanim.Stop();
                wheel.gameObject.transform.SetParent(null);
                gameObject.GetComponent<WheelJoint2D>().enabled = false;
                rb.freezeRotation = false;
                GameObject.Find("Manager").transform.GetChild(0).GetComponent<uicontroller>().died(killer);

                GetComponent<playercontroller>().l_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
                GetComponent<playercontroller>().r_afterburner.gameObject.GetComponent<ParticleSystem>().enableEmission = false;
                
                // The suspension is detached and given its own Rigidbody2D so it falls separately.
                transform.FindChild("susp").parent = null;
                GameObject.Find("susp").gameObject.AddComponent<Rigidbody2D>();
                // The polygon collider is swapped for the box collider on the wreck.
                gameObject.GetComponent<PolygonCollider2D>().enabled = false;
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }




        }
    }

    void idle()
    {
        idlef += Time.deltaTime;
        // Any held key resets the timer, so idle plays only after 30 s with no input, then the
        // count starts again.
        if (Input.anyKey)
        {
            idlef = 0;
        }
        if (idlef >= 30f)
        {
            bodyanim.Play("idle1");
            idlef = 0;
        }
    }


    /// <summary>
    /// Must be run with StartCoroutine; the number shows for 0.5 s and then hides.
    /// </summary>
    public IEnumerator showsecpointer(int sec)
    {
        secpointertext.text = sec + "";
        secpointer.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        secpointer.gameObject.SetActive(false);
    }
}
