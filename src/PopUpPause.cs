/*
 * Pause popup that totals the player's stars over all level families and modes, shows a readable
 * level name, and stops or resumes play. Start sums the stored per-level scores before base.Start
 * runs, then copies the base button's colors onto the extra buttons. Show clears the current ball
 * and restores blocks before it formats the scene name.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PopUpPause : PopUp {
	public Button buttonMap;
	public Button buttonShop;
	public Button buttonContinue;
	public Image retry;
	public Text estrellas;
	public Text levelNumber;
	private int currentStars;
	/// <summary>
	/// Star total with chaos unlocked; half of it (321) is shown when chaos is not available.
	/// </summary>
	private int totalStars = 642;

	override public void Start(){
		currentStars = 0;
		// Each loop reads "ScoreLevel" plus the scene name: normal, star, fb and tw levels, then
		// the same keys with "_Chaos". Missing keys count as 0.
		for (int i = 1; i <= MapManager.MAXLEVEL5; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel" + i, 0);
		}
		for (int i = 1; i <= MapManager.MAXSTARLEVEL; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel6_star_" + i, 0);
		}
		for (int i = 1; i <= MapManager.MAXFBLEVEL; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel11_fb_" + i, 0);
		}
		for (int i = 1; i <= MapManager.MAXTWLEVEL; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel61_tw_" + i, 0);
		}
		for (int i = 1; i <= MapManager.MAXLEVEL5; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel" + i + "_Chaos", 0);
		}
		for (int i = 1; i <= MapManager.MAXSTARLEVEL; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel6_star_" + i + "_Chaos", 0);
		}
		for (int i = 1; i <= MapManager.MAXFBLEVEL; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel11_fb_" + i + "_Chaos", 0);
		}
		for (int i = 1; i <= MapManager.MAXTWLEVEL; i++) {
			currentStars += PlayerPrefs.GetInt("ScoreLevel61_tw_" + i + "_Chaos", 0);
		}
		// For example, 120 collected without chaos reads "120 / 321".
		estrellas.text = currentStars + " / " + (MapManager.CanChaos ? totalStars : totalStars / 2);
		base.Start ();
		buttonMap.colors = button.colors;
		buttonShop.colors = button.colors;
		buttonContinue.colors = button.colors;
	}

	public void Pause(){
		LevelManager.instance.Pause ();
		SoundManager.instance.PlaySound (1);
	}

	public void Show(bool b,bool timeUp,bool lives){
		LevelManager.instance.ballManager.DestroyPreviousBall ();
		LevelManager.instance.RestoreBlocks ();
		base.Show(b);
		string levelString = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		// Prefixed scene names become labels, for example "11_fb_3" becomes "Facebook 3" and
		// "6_star_2" becomes "Stars 2". Normal scenes keep their numeric name.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("fb")) {
			levelString = levelString.Replace ("11_fb", "Facebook");
			levelString = levelString.Replace ("_", " ");
			Debug.Log (levelString + "1");
		} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("star")) {
			levelString = levelString.Replace ("6_star", "Stars");
			levelString = levelString.Replace ("_", " ");
		} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("tw")) {
			levelString = levelString.Replace ("61_tw", "Twitter");
			levelString = levelString.Replace ("_", " ");
		}
		levelNumber.text = levelString;
		// Showing stops level time. Hiding resumes by setting the ball manager playing again.
		if (b) {
			LevelManager.instance.StopTime ();
		} else {
			LevelManager.instance.ballManager.playing = true;
		}
	}

	override public void Show(bool b){
		
		Show (b, false, false);
	}

	public void EnableButton(){
		button.interactable = true;
		retry.color = new Color (1f, 1f, 1f, 1f);
		buttonText.enabled = false;
	}
}
