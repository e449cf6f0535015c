/*
 * Alert shown when a controller is present: Space loads the level editor scene, or the shader lab
 * scene when isshaderlab is set, while controller button 1 hides the alert instead.
 */
using UnityEngine;

public class kbmalert : MonoBehaviour
{
    public bool isshaderlab;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (!isshaderlab)
            {
                Application.LoadLevel("leveleditor");
            }
            else
            {
                Application.LoadLevel("shaderlab");
            }
        }
        else if (Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            gameObject.SetActive(false);
        }
    }
}
