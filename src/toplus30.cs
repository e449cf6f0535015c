/*
 * Drives a white screen overlay and a horizontal push zone around the exits from level 30. At
 * scene start the overlay, made opaque in Awake, fades out. When the player enters a trigger
 * flagged to302 or to303, it fades back in and then loads level30.2 or level30.3. While the player
 * stays in the trigger, it adds velocity and enables the camera's motion blur.
 */
using UnityEngine;
using UnityEngine.UI;

public class toplus30 : MonoBehaviour {

    private bool startfadein = true;
    public bool to302,to303,isescaped;
    public bool toright = true;
    Image whiteout;
    private float lerpTime = 1.0f;
    private float currentLerpTime;
    private Color white = new Color (255, 255, 255, 1f);
    private Color zerowhite = new Color (255, 255, 255, 0f);
    private Color halfwhite = new Color(255, 255, 255, 1f);

    void Awake() {
        // Fixed child path under Manager; reordering that hierarchy breaks this lookup.
        whiteout = GameObject.Find("Manager").transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Image>();
        whiteout.color = white;
    }

    void OnTriggerEnter2D(Collider2D other){
        if (other.gameObject.tag == "Player"){
            GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
            // Keeps Manager, which holds the overlay, alive through the scene load that this
            // trigger may start.
            DontDestroyOnLoad(GameObject.Find("Manager"));
            if (to302 || to303) {
                isescaped = true;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other){
        if (other.gameObject.tag == "Player"){
            GameObject.Find("MainCamera").GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
        }
    }


    void OnTriggerStay2D(Collider2D other){
        if (other.gameObject.tag == "Player"){
            // Runs every physics step while the colliders overlap, so the speed grows by one unit
            // per step for as long as the player stays inside.
            if(toright == true)
                other.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2(1f, 0);
            else
                other.gameObject.GetComponent<Rigidbody2D>().velocity += new Vector2(-1f, 0);
        }
    }

    void Update() {
        if (startfadein) {
            // The fade-in does not run in level30.
            if (Application.loadedLevelName != "level30") {
                currentLerpTime += Time.deltaTime;
                if (currentLerpTime > lerpTime) {
                    currentLerpTime = lerpTime;
                }

                float perc = currentLerpTime / lerpTime;
                // Smootherstep 6t^5 - 15t^4 + 10t^3: t = 0.5 stays 0.5, and t = 0.25 gives about
                // 0.10. Lerping from the current colour compounds every frame, and once t reaches
                // 1 the colour equals the target exactly, which the alpha == 0 test relies on.
                perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
                whiteout.color = Color.Lerp(whiteout.color, zerowhite, perc);
                if (whiteout.color.a == 0) {
                    startfadein = false;
                    // Reset so that a later escape fade starts from zero.
                    currentLerpTime = 0;
                }
            }
        }

        if (isescaped) {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime) {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            whiteout.color = Color.Lerp(whiteout.color, halfwhite, perc);
            if (whiteout.color.a == 1) {
                currentLerpTime = 0;
                // to302 wins when both flags are set.
                if (to302) {
                    Application.LoadLevel("level30.2");
                } else if(to303){
                    Application.LoadLevel("level30.3");
                }
            }
        }
    }
}
