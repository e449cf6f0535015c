/*
 * Drives a full-screen white overlay. startfadeout makes Update raise the overlay's alpha to 1
 * over an eased one-second curve and then set the public fadedout flag, which other code polls
 * before it continues. A second branch fades the overlay back to alpha 0 and hides it, and both
 * branches share the same timer field. Awake starts with the overlay hidden and transparent.
 */
using UnityEngine;
using UnityEngine.UI;


public class fadein : MonoBehaviour
{
    public GameObject whiteoutobject;
    public Image whiteout;
    private float lerpTime = 1f;
    private float currentLerpTime;

    Color white = new Color(255f, 255f, 255f, 1f);
    Color zerowhite = new Color(255f, 255f, 255f, 0f);
    Color halfwhite = new Color(255f, 255f, 255f, 1f);

    bool startfadein;
    bool fadeout;
    public bool fadedout;

    void Awake()
    {
        whiteoutobject.SetActive(false);
        whiteout.color = zerowhite;
    }


    void Update()
    {
        if (startfadein)
        {
            whiteoutobject.SetActive(true);

            //lerp the flash
            currentLerpTime += Time.deltaTime * 1f;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            // This is the eased curve 6t^5 - 15t^4 + 10t^3: t = 0.5 gives 0.5, t = 0.25 gives
            // about 0.10, and t = 1 gives exactly 1. At 1, Lerp lands exactly on the target
            // colour, which lets the exact alpha checks below succeed.
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            whiteout.color = Color.Lerp(whiteout.color, zerowhite, perc);

            if (whiteout.color.a == 0)
            {
                startfadein = false;
                currentLerpTime = 0;
                whiteoutobject.SetActive(false);
            }

        }

        if (fadeout)
        {
            whiteoutobject.SetActive(true);

            //lerp the flash
            currentLerpTime += Time.deltaTime * 1f;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            whiteout.color = Color.Lerp(whiteout.color, white, perc);

            if (whiteout.color.a == 1)
            {
                currentLerpTime = 0f;
                // Nothing in this class clears fadeout or fadedout, so the overlay stays white
                // once the fade finishes.
                fadedout = true;
            }
        }
    }

    public void startfadeout()
    {
        fadeout = true;
    }
}
