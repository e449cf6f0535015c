/*
 * When it receives "run", forwards "run" to both plat1 and plat2.
 */
using UnityEngine;

public class trailermultiplatform : MonoBehaviour {
    public GameObject plat1;
    public GameObject plat2;
    void run()
    {
        plat1.SendMessage("run");
        plat2.SendMessage("run");
    }
}
