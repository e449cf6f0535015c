/*
 * Colour-picker dialog for an object placed in the level editor. Each time it is shown, OnEnable
 * decides which colour buttons can be pressed. A colour is offered when some child of "timers"
 * carries it, or, for the three key colours, when a matching key or key box exists under "keys".
 * It is withdrawn again if any child of "Functionals" already uses it. Each button handler writes
 * its colour to the target's lecolormanager, opens a lines dialog for certain kinds of target, and
 * hides this dialog. The caller must set target before any handler or cancel runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class leobjectcolordialog : MonoBehaviour
{

    /// <summary>
    /// The object being coloured. Every handler and cancel dereference it, so it must be assigned
    /// before any button of this dialog is pressed.
    /// </summary>
    public GameObject target;

    /// <summary>
    /// Runs on every activation, so the button states are rebuilt from the current scene rather
    /// than kept from the last time the dialog was open. The three passes must run in this order:
    /// reset, grant, withdraw. Example: timers hold a red child and a blue child, and Functionals
    /// holds an object coloured blue. Red and blue are enabled in the second pass, then blue is
    /// disabled again in the third, which leaves only red pressable.
    /// </summary>
    void OnEnable()
    {
        // Start with all thirteen buttons disabled, so only the passes below can turn a button
        // back on. The black button is not touched anywhere in this method, so its state is
        // whatever the scene gives it.
        transform.FindChild("timerdialog").FindChild("red").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("magenta").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("blue").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("cyan").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("green").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("yellow").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("orange").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("brown").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("skin").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("pink").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("keyred").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("keyblue").GetComponent<Button>().interactable = false;
        transform.FindChild("timerdialog").FindChild("keygreen").GetComponent<Button>().interactable = false;
        // Grant pass for the ten plain colours: a colour is offered only if at least one child of
        // "timers" already carries it. Several children with the same colour just set the same
        // button again. A colour outside these ten matches no branch and changes nothing.
        for (int i = 0; i < GameObject.Find("timers").transform.GetChildCount(); i++)
        {
            if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "red")
            {
                transform.FindChild("timerdialog").FindChild("red").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "magenta")
            {
                transform.FindChild("timerdialog").FindChild("magenta").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "blue")
            {
                transform.FindChild("timerdialog").FindChild("blue").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "cyan")
            {
                transform.FindChild("timerdialog").FindChild("cyan").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "green")
            {
                transform.FindChild("timerdialog").FindChild("green").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "yellow")
            {
                transform.FindChild("timerdialog").FindChild("yellow").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "orange")
            {
                transform.FindChild("timerdialog").FindChild("orange").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "brown")
            {
                transform.FindChild("timerdialog").FindChild("brown").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "skin")
            {
                transform.FindChild("timerdialog").FindChild("skin").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("timers").transform.GetChild(i).GetComponent<lecolormanager>().color == "pink")
            {
                transform.FindChild("timerdialog").FindChild("pink").GetComponent<Button>().interactable = true;
            }
        }
        // Key colours are granted by object name instead of by colour. Unity appends "(Clone)" to
        // instantiated objects, so a child instantiated from an object named keyred or keyboxred
        // enables the keyred button, and likewise for green and blue. A child with any other name
        // grants nothing.
        for (int i = 0; i < GameObject.Find("keys").transform.GetChildCount(); i++)
        {
            if (GameObject.Find("keys").transform.GetChild(i).name == "keyred(Clone)" || GameObject.Find("keys").transform.GetChild(i).name == "keyboxred(Clone)")
            {
                transform.FindChild("timerdialog").FindChild("keyred").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("keys").transform.GetChild(i).name == "keygreen(Clone)" || GameObject.Find("keys").transform.GetChild(i).name == "keyboxgreen(Clone)")
            {
                transform.FindChild("timerdialog").FindChild("keygreen").GetComponent<Button>().interactable = true;
            }
            else if (GameObject.Find("keys").transform.GetChild(i).name == "keyblue(Clone)" || GameObject.Find("keys").transform.GetChild(i).name == "keyboxblue(Clone)")
            {
                transform.FindChild("timerdialog").FindChild("keyblue").GetComponent<Button>().interactable = true;
            }
        }
        // Withdraw pass: colours already held by a functional object are disabled, overriding the
        // grants above. Once some functional object has a colour, this dialog no longer offers it
        // for another object.
        for (int i = 0; i < GameObject.Find("Functionals").transform.GetChildCount(); i++)
        {
            // Children without a lecolormanager are skipped. Unity's bool conversion of a
            // component is false when GetComponent finds none.
            if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>())
            {
                // The else-if chain stops at the first matching colour; a colour such as "black"
                // matches no branch and leaves every button as it is.
                if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "red")
                {
                    transform.FindChild("timerdialog").FindChild("red").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "magenta")
                {
                    transform.FindChild("timerdialog").FindChild("magenta").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "blue")
                {
                    transform.FindChild("timerdialog").FindChild("blue").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "cyan")
                {
                    transform.FindChild("timerdialog").FindChild("cyan").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "green")
                {
                    transform.FindChild("timerdialog").FindChild("green").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "yellow")
                {
                    transform.FindChild("timerdialog").FindChild("yellow").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "orange")
                {
                    transform.FindChild("timerdialog").FindChild("orange").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "brown")
                {
                    transform.FindChild("timerdialog").FindChild("brown").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "skin")
                {
                    transform.FindChild("timerdialog").FindChild("skin").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "pink")
                {
                    transform.FindChild("timerdialog").FindChild("pink").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "keyred")
                {
                    // Key colours are withdrawn here by comparing colour strings, while the grant
                    // pass found them by object name. Both checks have to stay in step for a key
                    // button to be offered and later withdrawn.
                    transform.FindChild("timerdialog").FindChild("keyred").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "keygreen")
                {
                    transform.FindChild("timerdialog").FindChild("keygreen").GetComponent<Button>().interactable = false;
                }
                else if (GameObject.Find("Functionals").transform.GetChild(i).GetComponent<lecolormanager>().color == "keyblue")
                {
                    transform.FindChild("timerdialog").FindChild("keyblue").GetComponent<Button>().interactable = false;
                }

            }
        }
    }

    /// <summary>
    /// Applies black. It is the only handler with a warp branch: a warp target gets editorgui child
    /// 5, a target with one of the four ms_ names gets editorgui child 6, and any other target just
    /// closes the dialog.
    /// </summary>
    public void black()
    {
        target.GetComponent<lecolormanager>().setcolor("black");
        if (target.name == "warp(Clone)")
        {
            // editorgui children are picked by index, so the order under editorgui must keep the
            // warplinesmanager dialog at index 5 and the coillinesmanager dialog at index 6. The
            // dialog is activated before its target is assigned, so any OnEnable it has runs while
            // its target still holds the previous value.
            GameObject.Find("editorgui").transform.GetChild(5).gameObject.SetActive(true);
            // target is assigned before getlines, so the call works on this object and not on
            // whichever object the dialog held before.
            GameObject.Find("editorgui").transform.GetChild(5).gameObject.GetComponent<warplinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(5).gameObject.GetComponent<warplinesmanager>().getlines();
            Debug.Log("warp line dialog: active");
        }
        else if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            // Same follow-up as every other colour handler uses for the four ms_ targets. The
            // names are compared exactly, including the "(Clone)" suffix Unity adds on
            // instantiation.
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        // The dialog hides itself last, so the next time it is shown OnEnable runs again and
        // rebuilds the button states.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Each plain-colour handler from here to pink follows black's steps without the warp branch:
    /// store the colour, open the editorgui child 6 dialog for the four ms_ targets, then hide this
    /// dialog. A warp target given any colour but black therefore gets no lines dialog.
    /// </summary>
    public void red()
    {
        target.GetComponent<lecolormanager>().setcolor("red");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        // This dialog deactivates itself while any lines dialog opened above stays active, so that
        // dialog is left as the open one.
        gameObject.SetActive(false);
    }

    public void magenta()
    {
        target.GetComponent<lecolormanager>().setcolor("magenta");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void blue()
    {
        target.GetComponent<lecolormanager>().setcolor("blue");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void cyan()
    {
        target.GetComponent<lecolormanager>().setcolor("cyan");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void green()
    {
        target.GetComponent<lecolormanager>().setcolor("green");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void yellow()
    {
        target.GetComponent<lecolormanager>().setcolor("yellow");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void orange()
    {
        target.GetComponent<lecolormanager>().setcolor("orange");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void brown()
    {
        target.GetComponent<lecolormanager>().setcolor("brown");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void skin()
    {
        target.GetComponent<lecolormanager>().setcolor("skin");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void pink()
    {
        target.GetComponent<lecolormanager>().setcolor("pink");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The key handlers store "keyred", "keygreen" and "keyblue" rather than plain colour names.
    /// These are the strings the withdraw pass in OnEnable compares, so a functional object given a
    /// key colour makes that key button unavailable the next time the dialog opens.
    /// </summary>
    public void keyred()
    {
        target.GetComponent<lecolormanager>().setcolor("keyred");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Key handlers also run the ms_ name check, so an ms_ target given a key colour opens the
    /// editorgui child 6 dialog like any other colour.
    /// </summary>
    public void keygreen()
    {
        target.GetComponent<lecolormanager>().setcolor("keygreen");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }

    public void keyblue()
    {
        target.GetComponent<lecolormanager>().setcolor("keyblue");
        if (target.name == "ms_0-3(Clone)" || target.name == "ms_-30(Clone)" || target.name == "ms_03(Clone)" || target.name == "ms_30(Clone)")
        {
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.SetActive(true);
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().target = target;
            GameObject.Find("editorgui").transform.GetChild(6).gameObject.GetComponent<coillinesmanager>().getlines();
        }
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Closes the dialog without choosing a colour. If the target's lecolormanager colour still
    /// equals string.Empty, the target is destroyed instead of being left in the level. A target
    /// that already has a colour keeps it unchanged.
    /// </summary>
    public void cancel()
    {
        if (target.GetComponent<lecolormanager>().color == string.Empty)
        {
            Destroy(target);
        }
        // The dialog is hidden in both cases. target is not cleared here, so a caller must assign
        // the next object before the dialog is used again.
        gameObject.SetActive(false);
    }
}
