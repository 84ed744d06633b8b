/*
 * Social prompt pop-up. Given a tag, it picks localized text and an icon for a Facebook, Twitter
 * or rating request and stores the tag. When the action button is pressed, it calls the matching
 * manager's Init, or opens the store page and records the rating in PlayerPrefs, and then hides
 * itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class PopUpFacebook : PopUp
{
    public Sprite[] sprites;
    public Image image;
    public Text leveltext;
    public string socialTag;
    public GameObject firstSocial;

    public override void Start()
    {
    }

    public void Show(bool b, string tag)
    {
        // The first-social panel appears only for fb or tw tags, and only while neither
        // MapManager.Fb nor MapManager.Tw is set.
        firstSocial.SetActive(!MapManager.Fb && !MapManager.Tw && (tag.Contains("fb") || tag.Contains("tw")));
        socialTag = tag;
        // Tags are tested with Contains in the order fb, tw, star; a tag that matches none of them
        // keeps the previous text and sprite.
        if (tag.Contains("fb"))
        {
            leveltext.text = LanguageManager.Instance.GetTextValue("postFacebook");
            image.sprite = sprites[1];
        }
        else if (tag.Contains("tw"))
        {
            leveltext.text = LanguageManager.Instance.GetTextValue("postTwitter");
            image.sprite = sprites[0];
        }
        else if (tag.Contains("star"))
        {
            leveltext.text = LanguageManager.Instance.GetTextValue("postRate");
            image.sprite = sprites[2];
        }
        base.Show(b);
    }

    public void _ButtonPushed()
    {
        // The stored socialTag is tested in the same order, so the button acts on the tag from the
        // last Show call.
        if(socialTag.Contains("fb")){
            FBManager.instance.Init();
        }
        else if(socialTag.Contains("tw")){
            TwitterManager.instance.Init();
        }
        else if (socialTag.Contains("star"))
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sacredgeometry");
            PlayerPrefs.SetInt("star", 1);
            PlayerPrefs.Save();
        }
        ShowOrHide();
    }

    IEnumerator GoToMap()
    {
        yield return new WaitForSeconds(0.1333336f);
        SceneManager.LoadScene("Map");
    }
}
