/*
 * Toggles a free-movement mode for the player. onn makes the body and its wheel Static, disables
 * both colliders and playercontroller, and detaches the player from any parent. off undoes all of
 * this except the detaching. While the mode is on, FixedUpdate moves the transform directly from
 * the Horizontal and Vertical axes. With a joystick present, the mode follows the camcontrol axis;
 * otherwise KeypadEnter toggles it.
 */
using UnityEngine;

public class noclip : MonoBehaviour
{
    public bool enabledd;
    Vector3 npos;
    string[] controllers;
    void Awake()
    {
        // This can only switch the component on, in these two levels while training. Elsewhere its
        // enabled state is left as it is.
        if (Application.loadedLevelName == "level30.2" || Application.loadedLevelName == "level30.3")
        {
            if (GameObject.Find("Manager").GetComponent<trainingmode>().training)
            {
                this.enabled = true;
            }
        }
        // The joystick list is read once, so a controller connected after Awake does not change
        // which input scheme is used.
        controllers = Input.GetJoystickNames();
    }

    // Update is called once per frame
    void Update()
    {
		// With a controller, onn or off is called on every frame, not only when the axis changes.
		if (controllers.Length > 0) {
			if (Input.GetAxis ("camcontrol") > 0) {
				enabledd = true;
				onn ();
			} else {
				enabledd = false;
				off ();
			}
		} else {
			if (Input.GetKeyDown (KeyCode.KeypadEnter) && enabledd) {
				enabledd = false;
				off ();
			} else if (Input.GetKeyDown (KeyCode.KeypadEnter) && enabledd == false) {
				enabledd = true;
				onn ();
			}
		}
    }
    void FixedUpdate()
    {
        if (enabledd)
        {
            npos = transform.position;
            // Dividing by 5 means a full axis value of 1 moves the player 0.2 units per physics
            // step, regardless of the timestep.
            npos.x += Input.GetAxis("Horizontal") / 5;
            npos.y += Input.GetAxis("Vertical") / 5;
            transform.position = npos;
        }
    }
    public void onn()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        transform.FindChild("wheel").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        GetComponent<PolygonCollider2D>().enabled = false;
        transform.FindChild("wheel").GetComponent<CircleCollider2D>().enabled = false;
        transform.GetComponent<playercontroller>().enabled = false;
        // Detaching stops a parent platform from carrying the player. off does not reparent, so
        // that is left to playercontroller once it is enabled again.
        transform.parent = null;
        enabledd = true;
    }
    public void off()
    {
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        transform.FindChild("wheel").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<PolygonCollider2D>().enabled = true;
        transform.FindChild("wheel").GetComponent<CircleCollider2D>().enabled = true;
        transform.GetComponent<playercontroller>().enabled = true;
        enabledd = false;
    }
}
