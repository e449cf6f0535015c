using UnityEngine;
using System;

public class trailerse : MonoBehaviour {
    int cs; 
    public void se(int s)
    {
        switch(s)
        {
            case 1:
                // Each path is built from Documents plus a fixed subfolder, a folder named after
                // the shader, and a matching .atcs file, joined with backslashes.
                GameObject.Find("Manager").GetComponent<shaderlab>().loadshader("video1", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\video1\\video1.atcs");
            break;
            case 2:
                GameObject.Find("Manager").GetComponent<shaderlab>().loadshader("video2", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\video2\\video2.atcs");
            break;
            case 3:
                 GameObject.Find("Manager").GetComponent<shaderlab>().loadshader("video3", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\video3\\video3.atcs");
            break;
            case 4:
                GameObject.Find("Manager").GetComponent<shaderlab>().loadshader("basicortho", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\basicortho\\basicortho.atcs");
            break;
            case 5:
                GameObject.Find("Manager").GetComponent<shaderlab>().loadshader("nshadeu", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\nshadeu\\nshadeu.atcs");
            break;
            case 6:
                GameObject.Find("Manager").GetComponent<shaderlab>().loadshader("ice", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\TortaRio\\TimeinTime\\customshaders\\ice\\ice.atcs");
            break;
            case 7:
                // The last step returns to the standard shader and turns music sync on.
                GameObject.Find("Manager").GetComponent<shaderlab>().loadstandardshader();
                GameObject.Find("musicmanager").GetComponent<musicsync>().enablesync = 1;
            break;
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.I))
        {
            cs++;
            se(cs);
        }
        else if(Input.GetKeyDown(KeyCode.O))
        {
            // GetChild(0) requires Manager to have at least one child.
            GameObject.Find("Manager").transform.GetChild(0).gameObject.SetActive(false);
            cs = 0;
            GameObject.Find("Manager").GetComponent<shaderlab>().loadstandardshader();
            GameObject.Find("musicmanager").GetComponent<musicsync>().enablesync = 0;
        }
    }
}
