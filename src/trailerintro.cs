/*
 * Reloads the current scene each time P is pressed, restarting it.
 */
using UnityEngine;

public class trailerintro : MonoBehaviour {
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
