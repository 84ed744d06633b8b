using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class ColorButtonPro : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {

        Button btn = GetComponent<Button>();

        Color color = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
        Color color2 = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
        color.a = (180.0f / 255.0f);

        ColorBlock colorBlock = btn.colors;  

     


       colorBlock.normalColor = color2;
       colorBlock.highlightedColor = color2;
       colorBlock.disabledColor = color;
       colorBlock.pressedColor = color;

       btn.colors = colorBlock;
	}
}
