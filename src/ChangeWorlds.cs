/*
 * EndAnimation saves a flag that the cinematic has played, starts the fade-out, then loads the Map
 * scene after a short wait.
 */
using UnityEngine;
using System.Collections;

public class ChangeWorlds : MonoBehaviour {

	public Animator cameraAnimator;
	public Fade fade;

    void EndAnimation()
    {
        StartCoroutine(EndRoutine());
    }

    IEnumerator EndRoutine()
    {
    	PlayerPrefs.SetInt("ChaosCinematic",1);
    	PlayerPrefs.Save();
    	fade.FadeOut();
    	yield return new WaitForSeconds(0.1333336f);
    	UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
    }
}
