/*
 * Free-moving orthographic camera that takes a screenshot for a workshop upload. While enabled, it
 * hides the editor UI, the grid and the cursor, follows the mouse, and zooms with the arrow keys.
 * Releasing the left mouse button captures a 1280x720 JPEG and passes it with contentpath to
 * leveleditor.sendtoworkshop. It then restores the editor view and disables itself.
 */
using UnityEngine;
using System.IO;

public class lesscam : MonoBehaviour
{

    /// <summary>
    /// Must be set before the camera is enabled; it is passed unchanged to sendtoworkshop.
    /// </summary>
    public string contentpath;
    public string sspath;
    public GameObject workshopui;


    /// <summary>
    /// Hides the editor UI and grid each time the camera is switched on, so they do not appear in
    /// the captured image.
    /// </summary>
    void OnEnable()
    {
        GameObject.Find("editorgui").transform.FindChild("editor").gameObject.SetActive(false);
        GameObject.Find("GameObject").transform.FindChild("grid").gameObject.SetActive(false);
        workshopui.transform.FindChild("sscam").gameObject.SetActive(true);
        Cursor.visible = false;
    }

    void Update()
    {
        // Mouse axis deltas are added straight to the world position every frame, so pan speed
        // follows mouse movement and does not change with zoom.
        transform.position = new Vector3(transform.position.x + Input.GetAxis("Mouse X"), transform.position.y + Input.GetAxis("Mouse Y"), transform.position.z);
        // Zoom moves 0.1 per frame while an arrow is held. The bound is checked before each step,
        // which keeps the size at about 2 to 15.
        if (Input.GetKey(KeyCode.UpArrow) && GetComponent<Camera>().orthographicSize > 2f)
        {
            GetComponent<Camera>().orthographicSize -= 0.1f;
        }
        else if (Input.GetKey(KeyCode.DownArrow) && GetComponent<Camera>().orthographicSize < 15f)
        {
            GetComponent<Camera>().orthographicSize += 0.1f;
        }
        if (Input.GetMouseButtonUp(0))
        {
            takessandsend();
        }
    }

    void takessandsend()
    {
        workshopui.transform.FindChild("sscam").gameObject.SetActive(false);
        Camera camera = this.GetComponent<Camera>();
        RenderTexture renderTexture = new RenderTexture(1280, 720, 24);
        camera.targetTexture = renderTexture;
        Texture2D ss = new Texture2D(1280, 720, TextureFormat.RGB24, false);
        camera.Render();
        // ReadPixels copies from whichever RenderTexture is active, so it is set after rendering.
        // It and targetTexture are cleared afterwards so the camera draws to the screen again.
        RenderTexture.active = renderTexture;
        ss.ReadPixels(new Rect(0, 0, 1280, 720), 0, 0);
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);
        byte[] bytes = ss.EncodeToJPG();
        Destroy(ss);
        // The file name is fixed, so each capture overwrites the previous one in the temp folder.
        sspath = Path.GetTempPath() + "le.jpeg";
        File.WriteAllBytes(sspath, bytes);
        GameObject.Find("leveleditormanager").GetComponent<leveleditor>().sendtoworkshop(contentpath, sspath);
        GameObject.Find("editorgui").transform.FindChild("editor").gameObject.SetActive(true);
        GameObject.Find("GameObject").transform.FindChild("grid").gameObject.SetActive(true);
        Cursor.visible = true;
        gameObject.SetActive(false);
    }

}
