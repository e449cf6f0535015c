/*
 * Main menu button handlers. They switch between the main menu and the level select or workshop
 * panels by activating them and moving controller focus; they also load the editor, shader lab or
 * custom level scenes and open Steam overlay pages. status is 1 while either sub-panel is open,
 * and only then does Escape or controller button 1 return to the main menu.
 */
using UnityEngine;

using UnityEngine.EventSystems;
using Steamworks;

public class uimainmenu : MonoBehaviour
{
    int status;

    string[] controllers;

    public GameObject kbmalert;
    public GameObject kbmalertsl;
    public GameObject mainmenu;
    public GameObject levelselect;
    public GameObject workshoplevels;

    public GameObject button_play;
    public GameObject button_level1;
    public GameObject button_openworkshop;

    /// <summary>
    /// The cursor is hidden when a controller is connected at start, and shown otherwise.
    /// </summary>
    void Start()
    {
        string[] controllers = Input.GetJoystickNames();
        if (controllers.Length > 0)
        {
            Cursor.visible = false;
        }
        else
        {
            Cursor.visible = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //transtions
        transitions();
    }

    public void buttonquit()
    {
        Application.Quit();
    }
    public void buttonplay()
    {
        mainmenu.SetActive(false);
        levelselect.SetActive(true);
        status = 1;

        EventSystem.current.SetSelectedGameObject(button_level1);
    }
    public void buttonworkshoplevels()
    {
        mainmenu.SetActive(false);
        workshoplevels.SetActive(true);
        status = 1;

        EventSystem.current.SetSelectedGameObject(button_openworkshop);
    }
    public void buttonmainmenu()
    {
        levelselect.SetActive(false);
        workshoplevels.SetActive(false);
        mainmenu.SetActive(true);
        status = 0;

        EventSystem.current.SetSelectedGameObject(button_play);

    }
    public void buttonleveleditor()
    {
        // With any controller connected, the kbmalert panel is shown first and its own Space key
        // loads the scene. Without one, the scene loads at once.
        controllers = Input.GetJoystickNames();
        if (controllers.Length > 0)
        {
            kbmalert.SetActive(true);
        }
        else
        {
            Application.LoadLevel("leveleditor");
        }
    }
    public void buttonshaderlab()
    {
        controllers = Input.GetJoystickNames();
        if (controllers.Length > 0)
        {
            kbmalertsl.SetActive(true);
        }
        else
        {
            Application.LoadLevel("shaderlab");
        }
    }
    public void buttonworkshop()
    {
        Application.LoadLevel("customlevel");
    }
    public void buttonachievements()
    {
        // The overlay page address is built from the current user's Steam ID.
        CSteamID steamid = SteamUser.GetSteamID();
        SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com/profiles/" + steamid.ToString() + "/stats/474830/achievements/");
    }
    public void buttonopenworkshop()
    {
        SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com/app/474830/workshop/");
    }

    void transitions()
    {
        if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.Escape))
        {
            // Both sub-panel buttons set status 1, so one check covers either panel.
            if (status == 1)
            {
                buttonmainmenu();
            }
        }
    }
}
