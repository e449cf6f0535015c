/*
 * Dialog that edits a placed text object. OK copies the input field into the target's letextprefab
 * text and into its displayed Text. Cancel destroys a target whose text is still empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class letextprefabmanager : MonoBehaviour {

    public GameObject target;

    public void bok()
    {
        target.GetComponent<letextprefab>().text = transform.FindChild("text").GetComponent<InputField>().text;
        target.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = transform.FindChild("text").GetComponent<InputField>().text;
        // Clearing target means bok cannot run again until a caller assigns a new target.
        target = null;
        gameObject.SetActive(false);
    }

    public void bcancel()
    {
        if (target.GetComponent<letextprefab>().text == string.Empty)
        {
            Destroy(target);
        }
        gameObject.SetActive(false);
    }

}
