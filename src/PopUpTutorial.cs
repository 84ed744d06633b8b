/*
 * Tutorial popup that resumes ball play when dismissed. In chaos mode it simply deactivates.
 * Otherwise it plays the out animation and starts the countdown once, and the disabled flag
 * ignores repeat taps.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;


public class PopUpTutorial : PopUpHelp {
    
	public Animator animator;

	private bool disabled;

	virtual public void DisableTutorial(){
		SoundManager.instance.PlaySound (1);
		if (MapManager.ChaosActive) {
			gameObject.SetActive (false);
			LevelManager.instance.ballManager.playing = true;
		} else if (!disabled) {
			animator.Play ("PopUp_OUT");
			disabled = true;
			LevelManager.instance.ballManager.playing = true;
			LevelManager.instance.StartCountDown ();
		}
	}
}
