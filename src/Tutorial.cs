/*
 * Plays the tutorial animation shortly after start. DisableTutorial hides the object outright in
 * chaos mode; otherwise it sets the animator's tutorialOff flag once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	public Animator animator;
	bool disabled;

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds (0.15f);
		animator.Play ("Tutorial");
	}


	public virtual void DisableTutorial()
	{
		if(MapManager.ChaosActive)
		{
			gameObject.SetActive(false);
		}else{
			if (!disabled) {
				animator.SetBool ("tutorialOff", true);
				disabled = true;
			}
		}
	}
}
