/*
 * Holds the "cinematic2" scene frozen on load until P is pressed. P resumes time and sets
 * ChangeProjection on the perstoort component of the object named MainCamera. R starts cinematic2
 * from the main menu or reloads any other scene.
 */
using UnityEngine;

public class trailerle : MonoBehaviour
{
    void Awake()
    {
        if (Application.loadedLevelName == "cinematic2")
        {
            // A time scale of zero stops time-scaled updates until P sets it back to 1.
            Time.timeScale = 0;
        }
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Time.timeScale = 1;
            GameObject.Find("MainCamera").GetComponent<perstoort>().ChangeProjection = true;
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            if (Application.loadedLevelName == "mainmenu")
            {
                Application.LoadLevel("cinematic2");
            }
            else
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }
    }
}
