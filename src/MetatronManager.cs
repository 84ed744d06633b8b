/*
 * Slows the fade animator to a tenth of normal speed at start. _GoToMap fades out, waits, restores
 * normal speed and then loads the Map scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MetatronManager : MonoBehaviour {

    public Fade fade;

	void Start(){

		fade.animator.speed = 0.1f;

	}

    public void _GoToMap() {
        StartCoroutine(GoToLevel());
    }

    IEnumerator GoToLevel() {
        fade.FadeOut();
        yield return new WaitForSeconds(1.3333359f);
		fade.animator.speed = 1f;
        SceneManager.LoadScene("Map");
    }
}
