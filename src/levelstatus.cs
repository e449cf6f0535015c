/*
 * Fills one level entry in a level list from profile data on the Manager object. Start marks
 * completion and the two bonuses with check or cross sprites. The time and seconds texts are
 * written on Start for the first level, and whenever pointerenter or updateselected is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelstatus : MonoBehaviour
{
    public Text yourseconds;
    public Text requiredseconds;
    public Text yourtime;
    public Text requiredtime;
    public Image levelc;
    public Image levels;
    public Image levelt;
    public Sprite check;
    public Sprite cross;
    profilemanager profilemanager;
    public int thislevel;

    void Awake()
    {
        profilemanager = GameObject.Find("Manager").GetComponent<profilemanager>();
    }

    // Use this for initialization
    void Start()
    {
        // thislevel is set 1-based in the inspector and becomes a 0-based index here, once, since
        // Start runs once. Level 1 uses index 0 and fills the texts straight away.
        thislevel--;
        if (thislevel == 0)
        {
            getandwritedata();
        }
        if (profilemanager.outdata.completed[thislevel])
        {
            levelc.sprite = check;
        }
        else
        {
            levelc.sprite = cross;
        }
        if (profilemanager.outdata.secondsbonus[thislevel])
        {
            levels.sprite = check;
        }
        else
        {
            levels.sprite = cross;
        }
        if (profilemanager.outdata.timebonus[thislevel])
        {
            levelt.sprite = check;
        }
        else
        {
            levelt.sprite = cross;
        }
    }

    public void pointerenter()
    {
        getandwritedata();
    }
    public void updateselected()
    {
        getandwritedata();
    }

    void getandwritedata()
    {
        yourseconds.text = profilemanager.outdata.secondsspend[thislevel].ToString();
        yourtime.text = innicetime(profilemanager.outdata.timespend[thislevel]);
        requiredseconds.text = (profilemanager.outdata.seconds[thislevel] / 3).ToString();
        requiredtime.text = innicetime(profilemanager.outdata.time[thislevel]);
    }

    string innicetime(float sec)
    {
        int minutes = Mathf.FloorToInt(sec / 60.0f);
        // For example, 125.7 seconds gives minutes 2 and seconds 5, formatted as "02:05".
        int seconds = Mathf.FloorToInt(sec - minutes * 60);

        return string.Format("{0:00}:{1:00}", minutes, seconds);
    }

}
