/*
 * Each frame, holding the "shift" axis slows time to a tenth and shows the secondsinput object, as
 * long as actable is true, uicontroller.ispaused is false and the "controllerkeyinput" child under
 * "Manager" is inactive. While that holds, the right stick's direction is turned into an angle and
 * matched to one of nine Image slices. That slice is enlarged and tinted red, and the other eight
 * are reset to scale 1 and white. Under the "Standard Shader" setting read from the shaderlab
 * component, it also enables blur and raises the vignette on "MainCamera". If the game is paused,
 * time is frozen at 0 and the object hidden; if the axis is released or actable is false, normal
 * speed returns and the camera effects are undone.
 */
using UnityEngine;
using UnityEngine.UI;

public class controllerinput : MonoBehaviour
{
    /// <summary>
    /// Object shown only while the slow-motion branch runs, and hidden by both the paused and the
    /// released branches.
    /// </summary>
    public GameObject secondsinput;
    /// <summary>
    /// The nine slices side1 to side9 are highlighted by stick angle, and exactly one is red and
    /// enlarged at any time the stick is off-centre. The angle bands are spelled out at each branch
    /// below.
    /// </summary>
    public Image side1;
    public Image side2;
    public Image side3;
    public Image side4;
    public Image side5;
    public Image side6;
    public Image side7;
    public Image side8;
    public Image side9;

    /// <summary>
    /// Starts false, so the slow-motion branch cannot run until it is set to true. While it is
    /// false, the last branch keeps restoring normal speed every frame.
    /// </summary>
    public bool actable = false;
    /// <summary>
    /// Runs once per rendered frame and not on scaled time, so the stick is still read every frame
    /// even at timeScale 0.1, and Time.timeScale is written again each frame by whichever branch
    /// applies.
    /// </summary>
    void Update()
    {
        controllerinputt();
    }

    /// <summary>
    /// The branches are checked in order: hold-to-slow, then paused, then released. A frame that
    /// matches none of them, such as one where actable is true and the axis is negative, or the
    /// key-input child is active, changes nothing and keeps the last timeScale.
    /// </summary>
    void controllerinputt()
    {
        // All four conditions must hold. The axis must be strictly positive, so a value of exactly
        // 0 falls through to the released branch.
        if (actable && Input.GetAxis("shift") > 0 && uicontroller.ispaused == false && !GameObject.Find("Manager").transform.GetChild(0).FindChild("controllerkeyinput").gameObject.active)
        {

            // Shown again on every frame of the hold. The call is repeated without harm because
            // the object stays active.
            secondsinput.gameObject.SetActive(true);
            // 0.1 makes game time run at a tenth of real speed. Physics and animation slow down,
            // but Update keeps running at the frame rate.
            Time.timeScale = .1f;

            // Camera effects are touched only when currentshader equals this exact string. Under
            // any other value, the camera is left as it was on entry and on release.
            if (GameObject.Find("Manager").GetComponent<shaderlab>().currentshader == "Standard Shader")
            {
                // The blur iteration count is set before the component is enabled, so the first
                // blurred frame already uses 3 iterations.
                GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().iterations = 3;
                GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
                // The release branch puts this back to 0.2, so the hold makes the vignette
                // stronger by 0.08.
                GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = .28f;
            }
            // Joystick axes usually report -1 to 1 per direction. Only the direction matters here,
            // because Atan2 ignores the stick's length.
            float x = Input.GetAxis("rightstickx");
            float y = Input.GetAxis("rightsticky");


            // Only when both axes are exactly zero does the stick count as centred, which goes to
            // the reset branch. Any nonzero value, however small, picks a slice.
            if (x != 0 || y != 0)
            {
                // Atan2 returns radians in the range -PI to PI, and multiplying by Mathf.Rad2Deg
                // converts them to degrees, so angle runs from -180 to 180. For example, a stick
                // pushed straight right (x 1, y 0) gives 0, and straight up (x 0, y 1) gives 90
                // under the usual axis setup.
                float angle = Mathf.Atan2(y, x) * Mathf.Rad2Deg;
                // The branches are tested in order, and the first band that contains the angle
                // wins. Where two bands share an edge value, such as -70 to -69, the earlier slice
                // takes it.
                if (angle >= -110 && angle <= -69)    //1
                {
                    // Slice 1 covers -110 to -69 inclusive, about straight down. For example, x 0
                    // and y -1 gives -90. The red slice is scaled to 1.1 by 1.05 by 1.1, and every
                    // other slice is reset in the same branch, so a highlight never lingers after
                    // the stick moves.
                    side1.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side1.GetComponent<Image>().color = Color.red;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle >= -70 && angle <= -29) //2
                {
                    // Slice 2 gets angles above -69 and up to -29, because the -70 to -69 overlap
                    // already went to slice 1. For example, x 0.7 and y -0.7 gives -45.
                    side2.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side2.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle >= -30 && angle <= 9) //3
                {
                    // Slice 3 gets angles above -29 and up to 9, because -30 to -29 went to slice
                    // 2. A stick pushed straight right gives 0 and lands here.
                    side3.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side3.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle > 9 && angle <= 49) //4
                {
                    // Slice 4 covers above 9 and up to 49. For example, x 0.7 and y 0.7 gives 45.
                    side4.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side4.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle > 49 && angle <= 89)  //5
                {
                    // Slice 5 covers above 49 and up to 89, so straight up at exactly 90 does not
                    // land here but in slice 6. For example, x 0.5 and y 0.87 gives about 60.
                    side5.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side5.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle > 89 && angle <= 129) //6
                {
                    // Slice 6 covers above 89 and up to 129, which includes straight up at 90.
                    side6.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side6.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle > 129 && angle <= 169) //7
                {
                    // Slice 7 covers above 129 and up to 169. For example, x -0.87 and y 0.5 gives
                    // about 150.
                    side7.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side7.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle > 169 || angle <= -149) //8
                {
                    // This band wraps across the ±180 seam, so its two halves are joined with OR.
                    // Straight left, with x -1 and y 0, gives 180 and lands here, as does any
                    // angle from -180 up to -149.
                    side8.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side8.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side9.GetComponent<Image>().color = Color.white;
                }
                else if (angle >= -150 && angle < -110) //9
                {
                    // Although this test starts at -150, angles from -150 to -149 were already
                    // taken by slice 8 above, so slice 9 in practice gets angles above -149 and
                    // below -110. For example, x -0.64 and y -0.77 gives about -130. Together the
                    // nine branches cover the whole -180 to 180 range with no gap, so a nonzero
                    // stick always lights one slice.
                    side9.rectTransform.localScale = new Vector3(1.1f, 1.05f, 1.1f);
                    side9.GetComponent<Image>().color = Color.red;
                    side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side1.GetComponent<Image>().color = Color.white;
                    side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side2.GetComponent<Image>().color = Color.white;
                    side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side3.GetComponent<Image>().color = Color.white;
                    side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side4.GetComponent<Image>().color = Color.white;
                    side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side5.GetComponent<Image>().color = Color.white;
                    side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side6.GetComponent<Image>().color = Color.white;
                    side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side7.GetComponent<Image>().color = Color.white;
                    side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                    side8.GetComponent<Image>().color = Color.white;
                }
            }
            else
            {
                // With the stick centred, all nine slices go back to scale 1 and white. Slow
                // motion, the visible object and the camera effects stay on as long as the hold
                // continues.
                side1.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side1.GetComponent<Image>().color = Color.white;
                side2.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side2.GetComponent<Image>().color = Color.white;
                side3.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side3.GetComponent<Image>().color = Color.white;
                side4.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side4.GetComponent<Image>().color = Color.white;
                side5.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side5.GetComponent<Image>().color = Color.white;
                side6.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side6.GetComponent<Image>().color = Color.white;
                side7.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side7.GetComponent<Image>().color = Color.white;
                side8.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side8.GetComponent<Image>().color = Color.white;
                side9.rectTransform.localScale = new Vector3(1f, 1f, 1f);
                side9.GetComponent<Image>().color = Color.white;

            }
        }
        else if (uicontroller.ispaused)
        {
            // Reached whenever the hold branch fails while paused, including while the axis is
            // still held. Time is set to 0 every frame, and the camera effects are left unchanged.
            secondsinput.gameObject.SetActive(false);
            Time.timeScale = 0;
        }
        else if (actable == false || Input.GetAxis("shift") == 0)
        {
            // This branch is entered when actable is false or the axis is exactly 0. The inner
            // check keeps it from resetting time while the key-input child is active, so in that
            // state the existing timeScale is kept.
            if (uicontroller.ispaused == false && !GameObject.Find("Manager").transform.GetChild(0).FindChild("controllerkeyinput").gameObject.active)
            {
                secondsinput.gameObject.SetActive(false);
                // Restores normal speed, undoing the 0.1 from the hold. It is written every frame
                // for as long as this branch runs.
                Time.timeScale = 1;

                if (GameObject.Find("Manager").GetComponent<shaderlab>().currentshader == "Standard Shader")
                {
                    // This undoes the hold's camera changes, but only when the shaderlab setting
                    // reads "Standard Shader" at release time. The blur is disabled rather than
                    // given fewer iterations, and the vignette goes back from 0.28 to 0.2.
                    GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
                    GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>().intensity = .2f;
                }
            }
        }
    }

}
