/*
 * Tints image i with the text color that ColorManager returns for the active scene's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ColorButton : MonoBehaviour {
    public Image i;
	
     void Start () {
         i.color = ColorManager.LevelTextColor(SceneManager.GetActiveScene().name);
	}

}
