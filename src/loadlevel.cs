/*
 * Starts a level load in two stages. ClickAsync shows the level number, asks the Manager's fadein
 * to fade to white and records the click. Update polls that fade's fadedout flag each frame; once
 * both are set, it shows the loading image and loads the scene asynchronously while the bar tracks
 * progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class loadlevel : MonoBehaviour
{
    public Image loadingBar;
    public GameObject loadingImage;
    private AsyncOperation async;

    bool isloading;

    public Text leveltext;

    int loadlevelint;
    bool clicked;
    bool fadedout;

    bool startload;

    float wait3sec = 3f;

    public void ClickAsync(int level)
    {
        loadlevelint = level;
        
        if (level < 10)
        {
            // Pads to two digits: 7 shows as "07", 12 as "12".
            leveltext.text = "0"+level.ToString();

        }
        else
        {
            leveltext.text = level.ToString();

        }

        GameObject.Find("Manager").GetComponent<fadein>().startfadeout();
        clicked = true;
    }

    IEnumerator LoadLevelWithBar(int level)
    {
        isloading = true;
        async = Application.LoadLevelAsync(level);
        while (!async.isDone)
        {
            loadingBar.fillAmount = async.progress;
            yield return null;
        }
    }

    public void Update()
    {
        fadedout = GameObject.Find("Manager").GetComponent<fadein>().fadedout;

        if (fadedout && clicked && !startload)
        {
            // startload stops the coroutine from starting again on later frames.
            startload = true;
            loadingImage.SetActive(true);
            StartCoroutine(LoadLevelWithBar(loadlevelint));
        }
    }
}
