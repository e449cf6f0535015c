/*
 * Holds "blevel" frozen on load. Pressing P restores time and starts a smoothed camera drop from
 * (4,9,-9) to (4,1.5,-9) that takes three seconds. R loads blevel from the main menu or reloads
 * the current scene.
 */
using UnityEngine;

public class traileroutro : MonoBehaviour 
{
    bool doit;
    public GameObject cam;
    float lerpTime = 1f;
    float currentLerpTime;
    Vector3 startPos;
    Vector3 endPos;

    void Awake()
    {
        startPos = new Vector3(4, 9, -9);
        endPos = new Vector3(4, 1.5f, -9);
        if (Application.loadedLevelName == "blevel")
        {
            Time.timeScale = 0;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            Time.timeScale = 1;
            doit = true;
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            if (Application.loadedLevelName == "mainmenu")
            {
                Application.LoadLevel("blevel");
            }
            else
            {
                Application.LoadLevel(Application.loadedLevel);
            }
        }


        if(doit)
        {
            // Dividing by 3 makes the progress reach lerpTime (1) after three seconds of scaled
            // time. The clamp then holds the camera at endPos on every later frame.
            currentLerpTime += Time.deltaTime / 3;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }
            float perc = currentLerpTime / lerpTime;
            // Smootherstep, 6t^5-15t^4+10t^3, eases the move in and out. At t=0.25 it gives about
            // 0.104, and at t=0.5 it gives 0.5.
            perc = perc*perc*perc*(perc*(6 * perc - 15) + 10);
            cam.transform.position = Vector3.Lerp(startPos, endPos, perc);     
        }

    }
}
