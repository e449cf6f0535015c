/*
 * Button handlers for the editor's tab bar and small dialogs, each switching panels on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class letabcontroller : MonoBehaviour
{

    public GameObject stab;
    public GameObject ftab;
    public GameObject setsecandtime;
    public GameObject workshopui;

    public void buttonmainmenu()
    {
        // timeScale survives a scene load, so it is reset to 1 before leaving for the main menu.
        Time.timeScale = 1.0f;
        Application.LoadLevel("mainmenu");
    }

    /// <summary>
    /// stab and ftab are shown one at a time; each tab button hides the other tab first.
    /// </summary>
    public void buttonstatic()
    {
        ftab.SetActive(false);
        stab.SetActive(true);
    }

    public void buttonfunctional()
    {
        stab.SetActive(false);
        ftab.SetActive(true);
    }

    public void buttonsetseccancel()
    {
        setsecandtime.SetActive(false);
    }

    public void buttonlevelsavedok()
    {
        GameObject.Find("editorgui").transform.FindChild("levelsaved").gameObject.SetActive(false);
    }

    public void buttonworkshopuiok()
    {
        // Hides the first three children of workshopui by index, whatever objects sit there.
        workshopui.transform.GetChild(0).gameObject.SetActive(false);
        workshopui.transform.GetChild(1).gameObject.SetActive(false);
        workshopui.transform.GetChild(2).gameObject.SetActive(false);
    }

}
