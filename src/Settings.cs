/*
 * Drives a settings panel that toggles music and sound, keeps their button icons in step, and
 * opens or closes the panel through the Animator bool "open". The static Music and Sound
 * properties store their state in PlayerPrefs and, when set, save it and pass it to SoundManager.
 * Each button handler flips a property and then calls RefreshSprites, so the icon always follows
 * the stored value.
 */
using UnityEngine;
using UnityEngine.UI;
public class Settings : MonoBehaviour
{
    public Animator animator;

    public Sprite[] musicSprites;
    public Sprite[] soundSprites;

    public Image musicImage;
    public Image soundImage;

    /// <summary>
    /// The panel starts closed; _Pushed writes the opposite of this to the animator and then flips
    /// it.
    /// </summary>
    bool opened = false;

    public void Start()
    {
        RefreshSprites();
    }

    void RefreshSprites()
    {
        // Index 1 is shown when the option is on and index 0 when it is off, so each sprite array
        // needs at least two entries.
        if (Music)
            musicImage.sprite = musicSprites[1];
        else
            musicImage.sprite = musicSprites[0];

        if (Sound)
            soundImage.sprite = soundSprites[1];
        else
            soundImage.sprite = soundSprites[0];
    }

    //PROPIEDADES:
    public static bool Music
    {
        get
        {
            // A missing key reads as on, and any stored value other than 1 reads as off.
            return PlayerPrefs.GetInt("Music", 1) == 1;
        }
        set
        {
            if (value==true)
                PlayerPrefs.SetInt("Music", 1);
            else
                PlayerPrefs.SetInt("Music", 0);

            PlayerPrefs.Save();

            // The setter needs SoundManager.instance to exist, because it passes the new value on
            // after saving.
            SoundManager.instance.EnableMusic(value);
        }
    }

    public static bool Sound
    {
        get
        {
            return PlayerPrefs.GetInt("Sound", 1) == 1;
        }
        set
        {
            if (value==true)
                PlayerPrefs.SetInt("Sound", 1);
            else
                PlayerPrefs.SetInt("Sound",0);

            PlayerPrefs.Save();

            SoundManager.instance.EnableSound(value);
        }
    }

    public void _Pushed()
    {
        SoundManager.instance.PlaySound(1);
        if (opened)
            animator.SetBool("open",false);
        else
            animator.SetBool("open",true);

        opened = !opened;
    }

    public void _Music()
    {
        Music = !Music;
        RefreshSprites();
    }

    public void _Sound()
    {
        Sound = !Sound;
        RefreshSprites();
    }

    public void _Achievements()
    {
        AchievementsManager.instance.ShowAchievements();
    }
}
