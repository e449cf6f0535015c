/*
 * Toggles a training mode on the scene's manager. Enabling it turns on noclip for the AT-38 player
 * object, sets secondsleft to 9001 and relabels the button. Disabling it turns noclip off and
 * reloads the current scene, or returns to level30 from level30.2 and level30.3.
 */
using UnityEngine;
using UnityEngine.UI;

public class trainingmode : MonoBehaviour {

    public bool training;
    private GameObject player;
    private string[] controllers;

    void Awake() {
        controllers = Input.GetJoystickNames();
        if (controllers.Length > 0) {
            // The hint text changes only when at least one joystick name is reported.
            transform.GetChild(0).GetChild(3).GetChild(2).GetChild(4).GetComponent<Text>().text = "*hold LT to enable noclip.\n* progress will not be saved while training mode is enabled.";
        }
    }

    void enabletraining() {
        training = true;
        player = GameObject.Find("AT-38");
        player.GetComponent<noclip>().enabled = true;
        GetComponent<manager>().secondsleft = 9001;
        transform.GetChild(0).GetChild(3).GetChild(2).GetChild(3).GetChild(0).GetComponent<Text>().text = "Disable Training*";
        Debug.Log("training mode: enabled");
    }

     void disabletraining() {
        training = false;
        player = GameObject.Find("AT-38");
        player.GetComponent<noclip>().enabled = false;
        Debug.Log("training mode: disabled");
        if(Application.loadedLevelName == "level30.2" || Application.loadedLevelName == "level30.3") {
            // From the two sub-scenes, this object is destroyed before level30 is loaded.
            Destroy(gameObject);
            Application.LoadLevel("level30");
        }else{
        Application.LoadLevel(Application.loadedLevel);
        }
    }

     /// <summary>
     /// Entry point for the UI button. training reflects only what this component last set, and
     /// both paths look up the player again by name.
     /// </summary>
     public void buttontraining() {
        if(training == true) {
            disabletraining();
        }else{
            enabletraining();
        }
    }
}
