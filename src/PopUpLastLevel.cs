/*
 * Pop-up for the final level. It shows the level title and the player's total stars against a
 * fixed target, and it enables play only once that target is reached. GetTotalStars sums every
 * stored level score from PlayerPrefs, both normal and Chaos. Show computes that total before
 * ButtonEnabled reads currentStars, so that order must be kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpLastLevel : PopUp
{
    public Text starsText;
    public Image play;
    private int currentStars;
    private int totalStars = 642;
    public Sprite[] sprites;

    public override void Start()
    {
    }

    public static int GetTotalStars ()
    {
        int st = 0;

        // Sums four level groups, each with its own key prefix, then repeats all four with the
        // _Chaos suffix; a key that was never saved counts as 0.
        for(int i = 1; i <= MapManager.MAXLEVEL5; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel" + i, 0);
        }

        for (int i = 1; i <= MapManager.MAXSTARLEVEL; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel6_star_" + i, 0);
        }

        for (int i = 1; i <= MapManager.MAXFBLEVEL; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel11_fb_" + i, 0);
        }

        for (int i = 1; i <= MapManager.MAXTWLEVEL; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel61_tw_" + i, 0);
        }

        for (int i = 1; i <= MapManager.MAXLEVEL5; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel" + i + "_Chaos", 0);
        }

        for (int i = 1; i <= MapManager.MAXSTARLEVEL; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel6_star_" + i + "_Chaos", 0);
        }

        for (int i = 1; i <= MapManager.MAXFBLEVEL; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel11_fb_" + i + "_Chaos", 0);
        }

        for (int i = 1; i <= MapManager.MAXTWLEVEL; i++)
        {
            st += PlayerPrefs.GetInt("ScoreLevel61_tw_" + i + "_Chaos", 0);
        }

        return st;
    }

    public void Show(bool b, string level, bool canPlay)
    {
        if (level.Contains("fb"))
        {
            // For example, level 11_fb_3 becomes Facebook 3; the tw and star branches rename their
            // levels the same way.
            title.text = level.Replace("11_fb_", "Facebook ");
        }
        else if (level.Contains("tw"))
        {
            title.text = level.Replace("61_tw_", "Twitter ");
        }
        else if (level.Contains("star"))
        {
            title.text = level.Replace("6_star_", "Rating ");
        }
        else
        {
            title.text = level;
        }

        currentStars = GetTotalStars();
        starsText.text = currentStars + "/" + totalStars;
        Debug.Log(totalStars + string.Empty);
        ButtonEnabled(canPlay);
        Show(b);
    }

    public void ButtonEnabled(bool b)
    {
        if (b)
        {
            buttonText.enabled = false;
            // When play is allowed, the button unlocks only once currentStars reaches totalStars
            // and then shows the first sprite at full alpha; otherwise it shows the second sprite,
            // faded.
            if (totalStars <= currentStars)
            {
                button.interactable = true;
                play.color = new Color(1f, 1f, 1f, 1f);
                play.sprite = sprites[0];
            }
            else
            {
                button.interactable = false;
                play.color = new Color(1f, 1f, 1f, 100.0f / 255.0f);
                play.sprite = sprites[1];
            }
        }
        else
        {
            // When play is not allowed, the button text is handed to CountDownDaemon and a
            // countdown starts in it.
            button.interactable = false;
            play.color = new Color(1f, 1f, 1f, 100.0f / 255.0f);
            buttonText.enabled = true;
            CountDownDaemon.instance.SetExternalText(buttonText);
            CountDownDaemon.instance.StartCountDown();
        }
    }
}
