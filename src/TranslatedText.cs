/*
 * Text components that replace their content at start with a localized value, plus a variant that
 * also colours itself by the active scene name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SmartLocalization;

public class TranslatedText : Text
{
    public string smartKey = string.Empty;

    protected override void Start()
    {
        base.Start();
        // An empty key leaves the text set in the editor unchanged.
        if (smartKey != string.Empty)
        {
            text = LanguageManager.Instance.GetTextValue(smartKey);
        }
    }
}

public class LevelText : TranslatedText
{
    protected override void Start()
    {
        // The colour is applied after the base Start has localized the text.
        base.Start();
        color = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
    }
}
