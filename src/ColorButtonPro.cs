/*
 * Restyles the sibling Button's color block from the active scene's text color. The normal and
 * highlighted states get the full color. The pressed and disabled states get a translucent copy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class ColorButtonPro : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {

        Button btn = GetComponent<Button>();

        Color disabled = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
        Color buttonColor = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
        // Color is a struct, so lowering this alpha to 180/255 (about 0.71) leaves buttonColor
        // opaque.
        disabled.a = (180.0f / 255.0f);

        ColorBlock colorBlock = btn.colors;  

     


       colorBlock.normalColor = buttonColor;
       colorBlock.highlightedColor = buttonColor;
       colorBlock.disabledColor = disabled;
       colorBlock.pressedColor = disabled;

       // ColorBlock is also a struct, so the edits only take effect once the copy is assigned back
       // to btn.colors.
       btn.colors = colorBlock;
	}
}
