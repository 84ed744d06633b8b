/*
 * Credits pop-up that skips the base styling and opens an external web page.
 */
using UnityEngine;

public class PopUpCredits : PopUp
{
    public override void Start()
    {
    }

    public void ShowCredits()
    {
        Application.OpenURL("http://www.gamestudio.example/");
    }
}
