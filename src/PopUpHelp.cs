/*
 * Paged help viewer, separate from PopUp, that steps through an array of sprites with next and
 * previous buttons and a page counter. Awake swaps two pages for Spanish versions, and Show(true)
 * rewinds to the first page. Each step refreshes the arrows, the image and the counter from
 * currentPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpHelp : MonoBehaviour
{
    public GameObject next;
    public GameObject previous;
    public Image helpImage;
    public Text numberText;

    public Sprite[] sprites;
    public Sprite[] spriteSpanish;
    public bool mapa;

    private int currentPos;

    private void Awake()
    {
        // When the system language is Spanish, sprites needs at least 11 entries and spriteSpanish
        // at least 2.
        if(Application.systemLanguage == SystemLanguage.Spanish){
            sprites[9] = spriteSpanish[0];
            sprites[10] = spriteSpanish[1];
        }
    }

    public void Show(bool b)
    {
        if (b)
        {
            currentPos = 0;
            helpImage.sprite = sprites[currentPos];
            // The counter is one-based; with 12 sprites the first page reads 1/12.
            numberText.text = (currentPos + 1) + "/" + sprites.Length;
            next.SetActive(true);
            previous.SetActive(false);
        }
        gameObject.SetActive(b);
    }

    public void Next()
    {
        SoundManager.instance.PlaySound(1);

        currentPos++;
        // The next arrow hides at the last index and the previous arrow at index 0; for example,
        // index 11 of 12 hides next.
        next.SetActive(currentPos < sprites.Length - 1);
        previous.SetActive(currentPos > 0);
        helpImage.sprite = sprites[currentPos];
        numberText.text = (currentPos + 1) + "/" + sprites.Length;
    }

    public void Previous()
    {
        SoundManager.instance.PlaySound(1);

        currentPos--;
        next.SetActive(currentPos < sprites.Length - 1);
        previous.SetActive(currentPos > 0);
        helpImage.sprite = sprites[currentPos];
        numberText.text = (currentPos + 1) + "/" + sprites.Length;
    }

    public void ShowOrHide()
    {
        gameObject.SetActive(false);
    }

    public void Sonar()
    {
        SoundManager.instance.PlaySound(1);
    }
}
