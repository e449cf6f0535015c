/*
 * Plays one of four roam animation states on the attached Animator, picked at random. The pick is
 * made once on Awake and again on each call to startrandomroam.
 */
using UnityEngine;

public class mmroamer : MonoBehaviour {
    private int status;
    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        startrandomroam();
    }

    public void startrandomroam()
    {
        // With integer arguments Random.Range excludes the upper bound, so status is 1 to 4 and
        // every value matches a case.
        status = Random.Range(1, 5);
        switch(status)
        {
            case 1:
                anim.Play("roam1");
            break;
            case 2:
                anim.Play("roam2");
            break;
            case 3:
                anim.Play("roam3");
            break;
            case 4:
                anim.Play("roam4");
            break;
        }
        
    }
}
