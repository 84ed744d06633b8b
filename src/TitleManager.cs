/*
 * Sets up the title screen and handles leaving it. Start picks a visual index, either from chaos
 * mode or by placing the saved level against the MapManager level limits. It then shows the
 * matching entry of ps and colours the text and the ball. The play button fades the screen out and
 * loads Map or StartText, depending on whether the intro text was already seen. Reset clears saved
 * progress, and Escape or exit sends the Android activity to the background instead of closing it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
    public GameObject[] ps;
    public Animator fade;
    public Image buttonBorder;

    public Material ballMat;
    public Material chaosMat;
    public MeshRenderer mr;
    public Image[] gradientImages;
    public Text playText;

    public void Start()
    {
        SoundManager.instance.PlaySound(8);

        int visual = 0;

        if (MapManager.CanChaos)
        {
            // Chaos uses index 5, one past the five level-based visuals 0 to 4.
            visual = 5;
            playText.color = ColorManager.ChaosTitleTextColor();
            buttonBorder.color = ColorManager.NormalTitleTextColor();
        }
        else
        {
            playText.color = ColorManager.NormalTitleTextColor();
            int lvlActual = PlayerPrefs.GetInt("Level", 1);
            // The first limit the level does not exceed wins; for example, a level above MAXLEVEL2
            // but not above MAXLEVEL3 gives visual 2.
            if (lvlActual <= MapManager.MAXLEVEL1)
                visual = 0;
            else if (lvlActual <= MapManager.MAXLEVEL2)
                visual = 1;
            else if (lvlActual <= MapManager.MAXLEVEL3)
                visual = 2;
            else if (lvlActual <= MapManager.MAXLEVEL4)
                visual = 3;
            else
                visual = 4;
        }

        for (int i = 0; i < ps.Length; i++)
        {
            // At most one entry stays active; if ps is shorter than visual + 1, none is shown.
            ps[i].SetActive(visual == i);
        }

        if (MapManager.CanChaos)
            mr.material = chaosMat;
        else
        {
            // TitleBallColor must return at least three colours, used in order for _HColor, _Color
            // and _SColor.
            Color[] c = ColorManager.TitleBallColor();
            ballMat.SetColor("_HColor", c[0]);
            ballMat.SetColor("_Color", c[1]);
            ballMat.SetColor("_SColor", c[2]);
        }
    }

    public void CountDownFinished()
    {
        // Refills the stored lives to 10.
        PlayerPrefs.SetInt("Lives", 10);
        PlayerPrefs.Save();
    }

    public void _GoToMap()
    {
        SoundManager.instance.PlaySound(1);
        StartCoroutine(NextLevel());
    }

    public IEnumerator NextLevel()
    {
        fade.Play("Fade Out");
        // Waits a short moment so the fade-out can start before the scene load replaces this
        // scene.
        yield return new WaitForSeconds(0.1333336f);

        if (StartTextManager.Seen)
            SceneManager.LoadScene("Map");
        else
            SceneManager.LoadScene("StartText");
    }

    public void _ResetPlayerPrefs()
    {
        // DeleteAll also removes keys such as Music and Sound, so the defaults are written back
        // afterwards.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Lives", 10);
        PlayerPrefs.SetInt("Level", 1);

        PlayerPrefs.SetInt("gameOverTimes", 0);

        PlayerPrefs.Save();

        // The daemon keeps its own in-memory count, so it is zeroed here as well or it would keep
        // the old value.
        CountDownDaemon.instance.gameOverTimes = 0;
    }

    public void _ExitGame()
    {
        AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
        // moveTaskToBack(true) puts the app in the background instead of ending it, and only works
        // in the Android player.
        obj.Call<bool>("moveTaskToBack", true);
    }

    private void Update()
    {
        // The Android back button arrives as Escape.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
            obj.Call<bool>("moveTaskToBack", true);
        }
    }
}
