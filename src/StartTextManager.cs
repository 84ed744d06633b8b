/*
 * Records in PlayerPrefs that the start text was seen, plays sound 1, fades out and loads the
 * Metatron scene shortly after.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StartTextManager : MonoBehaviour {

	public static bool Seen {
		get {
			return PlayerPrefs.GetInt ("StartText", 0) == 1;
		}

		set {
			if (value) {
				PlayerPrefs.SetInt ("StartText", 1);
			} else {
				PlayerPrefs.SetInt ("StartText", 0);
			}
			// Save writes the flag out at once, so it survives a quit.
			PlayerPrefs.Save ();
		}
	}

	public Fade fade;

	public void _GoToMap() {
		SoundManager.instance.PlaySound (1);
		Seen = true;
		StartCoroutine (GoToLevel ());
	}

	IEnumerator GoToLevel() {
		fade.FadeOut ();
		yield return new WaitForSeconds (0.1333336f);
		SceneManager.LoadScene ("Metatron");
	}
}
