/*
 * Back button and workshop toggle of the save panel; the toggle lets the workshop title and
 * description be edited only while it is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class leveleditorsaveui : MonoBehaviour
{
    private GameObject editorui;

    public Toggle sendworkshop;
    public InputField title;
    public InputField des;

    void Start(){
        // Takes the parent's first child as the editor panel, so sibling order matters.
        editorui = this.transform.parent.GetChild(0).gameObject;
    }

    public void buttonbacktoeditor(){
        this.gameObject.SetActive(false);
        editorui.SetActive(true);
        GameObject.Find("leveleditormanager").GetComponent<leveleditor>().iseditoractive = true;
    }

    public void sendworkshoptoggle(){
        if(sendworkshop.isOn){
            title.interactable = true;
            des.interactable = true;
        }
        else{
            title.interactable = false;
            des.interactable = false;
        }
    }
}
