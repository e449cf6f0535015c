/*
 * Moves the platform between local heights 0 and -3. Up or Down records the current position as
 * the start and restarts a one-second eased move, which FixedUpdate advances each physics step.
 */
using UnityEngine;

public class mainmenuplatform : MonoBehaviour
{
    private int currentstep;
    private float lerpTime = 1f;
    private float currentLerpTime;
    private Vector3 startPos;
    private Vector3 endPos;

    public void Up()
    {
        endPos = new Vector3(0, 0, 0);
        currentLerpTime = 0;
        // Starting from the current position lets a call made mid-move reverse without a jump.
        startPos = transform.localPosition;
    }
    public void Down()
    {
        endPos = new Vector3(0, -3, 0);
        currentLerpTime = 0;
        startPos = transform.localPosition;
    }

    // update the main menu platforms
    void FixedUpdate()
    {

        //lerp the platforms
        currentLerpTime += Time.deltaTime;
        if (currentLerpTime > lerpTime)
        {
            currentLerpTime = lerpTime;
        }

        //lerp! to the desired position
        float perc = currentLerpTime / lerpTime;
        perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
        transform.localPosition = Vector3.Lerp(startPos, endPos, perc);



    }
}
