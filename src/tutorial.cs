/*
 * On Awake, swaps the keyboard hints (first child) for the controller hints (second child) when
 * any joystick name is reported. Otherwise both keep their scene state.
 */
using UnityEngine;

public class tutorial : MonoBehaviour
{
    string[] controllers;
    GameObject pcinput;
    GameObject controllerinput;

    // Use this for initialization
    void Awake()
    {
        controllers = Input.GetJoystickNames();

        pcinput = transform.GetChild(0).gameObject;
        controllerinput = transform.GetChild(1).gameObject;

        if (controllers.Length > 0)
        {
            pcinput.SetActive(false);
            controllerinput.SetActive(true);
        }
    }
}
