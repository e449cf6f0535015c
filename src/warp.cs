/*
 * Links two warp points through warptarget. A warp moves the player to the target's warpposition
 * child with velocity zeroed, bursts particles at both ends and fades a white flash over about a
 * third of a second. A loop warp sends the player on every entry. Other warps are armed by run on
 * both ends for one second through warpd, and fire if the player is inside or enters during that
 * window.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;


public class warp : MonoBehaviour
{
    public GameObject warptarget;
    public bool isloop;

    public bool doit;

    /// <summary>
    /// warpd sets this for its one-second window; together with canwarp, it lets entering the
    /// trigger warp the player.
    /// </summary>
    private bool enabled;
    private bool warpable;

    GameObject player;

    private EllipsoidParticleEmitter ps;

    private bool flashed;
    Image whiteout;
    private float lerpTime = 1f;
    private float currentLerpTime;

    Color white = new Color(255f, 255f, 255f, 1f);
    Color zerowhite = new Color(255f, 255f, 255f, 0f);

    public bool canwarp;

    void Start()
    {
        whiteout = GameObject.Find("white").GetComponent<Image>();
        player = GameObject.Find("AT-38");
        ps = transform.FindChild("particle").GetComponent<EllipsoidParticleEmitter>();
        if (isloop)
        {
            transform.FindChild("Spotlight").gameObject.SetActive(true);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (player == null || whiteout == null)
            {
                whiteout = GameObject.Find("white").GetComponent<Image>();
                player = GameObject.Find("AT-38");
            }

            warpable = true;

            if (isloop)
            {

                warpnow();
                // cd clears the target's isloop for one second, so the player arriving there is
                // not sent straight back.
                warptarget.SendMessage("cd");
            }
            if (enabled && canwarp)
            {
                warpnow();
                enabled = false;
                // Disarming the target keeps the player from being sent back when they land in its
                // trigger.
                warptarget.GetComponent<warp>().canwarp = false;
            }
        }
    }


    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            warpable = false;
        }
    }

    void emit()
    {
        ps.Emit();
    }

    void warpnow()
    {
        flash();

        player.transform.position = warptarget.transform.FindChild("warpposition").position;

        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        ps.Emit();
        warptarget.SendMessage("emit");
    }

    void run()
    {
        canwarp = true;
        // Both ends are armed before either warpd runs. StartCoroutine runs warpd up to its first
        // wait at once, so a player standing here is moved, and the target disarmed, before the
        // target's warpd checks canwarp.
        warptarget.GetComponent<warp>().canwarp = true;

        StartCoroutine(warpd());
        warptarget.SendMessage("warpd");
    }


    void mirror()
    {
        ps.Emit();

        if (warpable)
        {
            flash();

            player.transform.position = warptarget.transform.FindChild("warpposition").position;

            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        }
    }

    IEnumerator cd()
    {
        isloop = false;
        yield return new WaitForSeconds(1f);
        isloop = true;
    }

    private void flash()
    {
        whiteout.color = white;
        currentLerpTime = 0f;
        flashed = true;
    }

    void Update()
    {
        if (flashed)
        {


            //lerp the flash
            currentLerpTime += Time.deltaTime * 3f;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            // The timer grows three times faster than real time, so perc reaches 1 and the flash
            // hits alpha 0 exactly after about a third of a second.
            perc = perc * perc * perc * (perc * (6f * perc - 15f) + 10f);
            whiteout.color = Color.Lerp(whiteout.color, zerowhite, perc);

            if (whiteout.color.a == 0)
            {
                flashed = false;
            }
        }
    }

    IEnumerator warpd()
    {
        doit = true;
        transform.FindChild("Spotlight").gameObject.SetActive(true);


        if (canwarp)
        {
            enabled = true;

            if (warpable)
            {
                warpnow();
                enabled = false;
                canwarp = false;
                warptarget.GetComponent<warp>().canwarp = false;
            }
        }


        // After a second, the window closes on this end whether or not anyone warped.
        yield return new WaitForSeconds(1f);
        transform.FindChild("Spotlight").gameObject.SetActive(false);
        doit = false;
        enabled = false;


    }
}
