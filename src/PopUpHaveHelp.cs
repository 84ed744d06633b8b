/*
 * Help-offer pop-up that fills its title and body with localized text at Start and skips the base
 * styling. Show2 swaps the body to the second message key and then shows the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PopUpHaveHelp : PopUp
{
    public Text texto;
    public Text text2;
    public override void Start()
    {
        texto.text = LanguageManager.Instance.GetTextValue("HaveHelpTitulo");
        text2.text = LanguageManager.Instance.GetTextValue("HaveHelp");
    }

    public void Show2()
    {
        texto.text = LanguageManager.Instance.GetTextValue("HaveHelpTitulo");
        text2.text = LanguageManager.Instance.GetTextValue("HaveHelp2");
        Show(true);
    }
}
