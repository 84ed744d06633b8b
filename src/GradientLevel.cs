/*
 * Colors both images, gradient and abajo, with the gradient color that ColorManager returns for
 * the active scene's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GradientLevel : MonoBehaviour {

	public Image gradient;
    public Image abajo;
	// Use this for initialization
	void Start () {
        gradient.color = ColorManager.LevelGradientColor(SceneManager.GetActiveScene().name);
        abajo.color = ColorManager.LevelGradientColor(SceneManager.GetActiveScene().name);
	}
	
	
}
