/*
 * At start, gives each Text in textos the localized string for the key at the same index in
 * claves.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Translate : MonoBehaviour
{
    public Text[] textos;
    public string[] claves;

    void Start()
    {
        // claves must have at least as many entries as textos.
        for (int i = 0; i < textos.Length; i++)
        {
            textos[i].text = LanguageManager.Instance.GetTextValue(claves[i]);
        }
    }
}
