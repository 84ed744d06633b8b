/*
 * Base behaviour shared by the pop-ups. Start tints the button and title with the active scene's
 * level colour and, when preload is set, hides the object one frame later. Show and ShowOrHide
 * only toggle the GameObject. InstantShow jumps straight to the end of the in or out clip, so no
 * transition plays. Subclasses override these methods to add event wiring or to skip the styling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopUp : MonoBehaviour
{
    public Text title;
    public Button button;
    public Text buttonText;
    public Animator animator;
    public bool preload;

    public virtual void Start()
    {
        Color buttonColor = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
        Color disabled = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
        // Disabled and pressed states use the same colour as the normal state, with a lower alpha.
        disabled.a = 0.7058824f;
        ColorBlock colors = button.colors;
        colors.normalColor = buttonColor;
        colors.highlightedColor = buttonColor;
        colors.disabledColor = disabled;
        colors.pressedColor = disabled;
        button.colors = colors;
        title.color = buttonColor;

        if (preload)
        {
            StartCoroutine(PreloadRoutine());
        }
    }

    public IEnumerator PreloadRoutine()
    {
        // The object stays active for one frame before ShowOrHide deactivates it.
        yield return null;
        ShowOrHide();
    }

    public virtual void Show(bool b)
    {
        gameObject.SetActive(b);
    }

    public virtual void ShowOrHide()
    {
        gameObject.SetActive(false);
    }

    public virtual void InstantShow(bool b)
    {
        gameObject.SetActive(b);
        if (b)
        {
            // A normalised time of 1 starts the state at its end, so the pop-up takes its final
            // pose at once.
            animator.Play("PopUp_IN", 0, 1f);
        }
        else
        {
            animator.Play("PopUp_OUT", 0, 1f);
        }
    }
}
