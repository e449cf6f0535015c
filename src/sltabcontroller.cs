/*
 * Drives an effects editor UI in which only one settings panel is visible at a time. Each tab_
 * method first hides all thirteen panels through resettabs and then shows its own. The class also
 * runs the save dialog and the upload and save status panels. Starting an upload closes the save
 * dialog, a success or failure result replaces the uploading panel, and buttonok dismisses every
 * result panel. Escape closes the save dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class sltabcontroller : MonoBehaviour
{
    public GameObject bloom;
    public GameObject vignette;
    public GameObject blur;
    public GameObject edgedetection;
    public GameObject colorcorrection;
    public GameObject motionblur;
    public GameObject fisheye;
    public GameObject vortex;
    public GameObject contraststretch;
    public GameObject contrastenhance;
    public GameObject depthoffield;
    public GameObject noiseandstracth;
    public GameObject camera;
    public GameObject saveui;
    public GameObject buttonsave;
    public GameObject buttonmainmenu;
    public GameObject workshopuploadinggui;
    public GameObject workshopokgui;
    public GameObject workshopfailedfui;
    public GameObject shadersavedui;

    /// <summary>
    /// Every one of the thirteen panel fields must be assigned, because each one is dereferenced
    /// here on every tab switch.
    /// </summary>
    void resettabs()
    {
        bloom.SetActive(false);
        vignette.SetActive(false);
        blur.SetActive(false);
        edgedetection.SetActive(false);
        colorcorrection.SetActive(false);
        motionblur.SetActive(false);
        fisheye.SetActive(false);
        vortex.SetActive(false);
        contraststretch.SetActive(false);
        contrastenhance.SetActive(false);
        depthoffield.SetActive(false);
        noiseandstracth.SetActive(false);
        camera.SetActive(false);
    }

    /// <summary>
    /// Each tab handler follows the same order, reset first and then show, so a tab switch leaves
    /// exactly one panel active.
    /// </summary>
    public void tab_bloom()
    {
        resettabs();
        bloom.SetActive(true);
    }

    public void tab_vignette()
    {
        resettabs();
        vignette.SetActive(true);
    }

    public void tab_blur()
    {
        resettabs();
        blur.SetActive(true);
    }

    public void tab_edgedetection()
    {
        resettabs();
        edgedetection.SetActive(true);
    }

    public void tab_colorcorrection()
    {
        resettabs();
        colorcorrection.SetActive(true);
    }
    public void tab_motionblur()
    {
        resettabs();
        motionblur.SetActive(true);
    }

    public void tab_fisheye()
    {
        resettabs();
        fisheye.SetActive(true);
    }

    public void tab_vortex()
    {
        resettabs();
        vortex.SetActive(true);
    }

    public void tab_contraststretch()
    {
        resettabs();
        contraststretch.SetActive(true);
    }

    public void tab_contrastenhance()
    {
        resettabs();
        contrastenhance.SetActive(true);
    }
    public void tab_depthoffield()
    {
        resettabs();
        depthoffield.SetActive(true);
    }

    public void tab_noiseandstretch()
    {
        resettabs();
        noiseandstracth.SetActive(true);
    }

    public void tab_camera()
    {
        resettabs();
        camera.SetActive(true);
    }

    /// <summary>
    /// Loads the scene by name, which replaces the current scene and all of its UI.
    /// </summary>
    public void button_mainmenu()
    {
        Application.LoadLevel("mainmenu");
    }

    public void button_saveui()
    {
        saveui.SetActive(true);
    }

    public void closesaveui()
    {
        saveui.SetActive(false);
    }

    /// <summary>
    /// Escape only closes the save dialog; any upload or result panel that is showing stays as it
    /// is.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closesaveui();
        }
    }

    /// <summary>
    /// The save dialog is closed first, so the uploading panel replaces it rather than sitting on
    /// top of it.
    /// </summary>
    public void workshopuploading()
    {
        closesaveui();
        workshopuploadinggui.SetActive(true);
    }

    /// <summary>
    /// The failed panel is hidden as well, so a success after an earlier failure leaves only the
    /// success panel showing.
    /// </summary>
    public void workshopok()
    {
        workshopuploadinggui.SetActive(false);
        workshopfailedfui.SetActive(false);
        workshopokgui.SetActive(true);
    }

    /// <summary>
    /// The success panel is left as it is. The message goes into a child named "Text", which must
    /// exist and carry a Text component. For example, error "timeout" shows "Content upload failed
    /// (timeout)".
    /// </summary>
    public void workshopfailed(string error)
    {
        workshopuploadinggui.SetActive(false);
        workshopfailedfui.SetActive(true);
        workshopfailedfui.transform.FindChild("Text").GetComponent<Text>().text = "Content upload failed (" + error + ")";
    }

    /// <summary>
    /// A single dismiss action for all result panels, including the shader saved confirmation.
    /// </summary>
    public void buttonok()
    {
        workshopokgui.SetActive(false);
        workshopfailedfui.SetActive(false);
        workshopuploadinggui.SetActive(false);
        shadersavedui.SetActive(false);
    }

    /// <summary>
    /// Closes the save dialog and then shows the saved confirmation, which buttonok later
    /// dismisses.
    /// </summary>
    public void shadersaved()
    {
        closesaveui();
        shadersavedui.SetActive(true);
    }
}
