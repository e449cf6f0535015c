/*
 * Slides the level select and workshop panels in and out of view. tomainmenu, tolevelselect and
 * toworkshoplevels set a status and reset the lerp timer, and Update moves each panel toward x
 * -800 (shown) or -1000 (hidden) over about a second. Each call also moves controller focus to the
 * first button of the new view. Escape or controller button 1 returns to the main menu from any
 * state.
 */
using UnityEngine;

using UnityEngine.EventSystems;

public class mainmenutranstion : MonoBehaviour
{
    /// <summary>
    /// 0 is main menu, 1 level select, 2 workshop levels. It starts at 0, so both panels slide to
    /// hidden on the first frames.
    /// </summary>
    private int status;

    public GameObject mainmenu;
    public GameObject levelselect;
    public GameObject workshoplevels;

    public GameObject buttonplay;
    public GameObject buttonlevel1;
    public GameObject buttonopenworkshop;

    private float lerpTime = 1f;
    private float currentLerpTime;

    public void tomainmenu()
    {
        //start lerp
        currentLerpTime = 0f;
        status = 0;

        EventSystem.current.SetSelectedGameObject(buttonplay);
    }
    public void tolevelselect()
    {
        //start lerp
        currentLerpTime = 0f;
        status = 1;

        EventSystem.current.SetSelectedGameObject(buttonlevel1);
    }
    public void toworkshoplevels()
    {
        //start lerp
        currentLerpTime = 0f;
        status = 2;

        EventSystem.current.SetSelectedGameObject(buttonopenworkshop);
    }

    // Update is called once per frame
    void Update()
    {
        //transtions
        transtions();
    }

    void transtions()
    {
        //lerp time for the transtion
        if (status == 0)
        {
            //lerp
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp! to the desired position
            float perc = currentLerpTime / lerpTime;

            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);

            // Lerps from the panel's current position rather than a stored start, so each frame
            // closes a growing share of the remaining gap. At one second perc reaches 1 and the
            // panel sits exactly on the target. Assigning a Vector2 sets local z to 0.
            levelselect.transform.localPosition = Vector2.Lerp(levelselect.transform.localPosition, new Vector2(-1000, 0), perc);
            workshoplevels.transform.localPosition = Vector2.Lerp(workshoplevels.transform.localPosition, new Vector2(-1000, 0), perc);
        }
        else if (status == 1)
        {
            //lerp
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp! to the desired position
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            levelselect.transform.localPosition = Vector2.Lerp(levelselect.transform.localPosition, new Vector2(-800, 0), perc);
            workshoplevels.transform.localPosition = Vector2.Lerp(workshoplevels.transform.localPosition, new Vector2(-1000, 0), perc);
        }
        else if (status == 2)
        {
            //lerp
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            //lerp! to the desired position
            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            workshoplevels.transform.localPosition = Vector2.Lerp(workshoplevels.transform.localPosition, new Vector2(-800, 0), perc);
            levelselect.transform.localPosition = Vector2.Lerp(levelselect.transform.localPosition, new Vector2(-1000, 0), perc);

        }

        // This is checked every frame in every state, so it also reselects the play button when
        // already on the main menu.
        if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Escape))
        {
            tomainmenu();
        }
    }
}
