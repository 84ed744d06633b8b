/*
 * Drives the lose popup shown when a level ends on time-out or game over. Show hooks Refresh and
 * the shop and animation handlers to LevelManager events while the popup is visible, and unhooks
 * them on hide, so the panel rebuilds whenever lives or diamonds change. Refresh shows one of two
 * views: the normal panel with skip, ad and 20-lives buttons, or a restore message when no lives
 * remain and GastadoVidas is unset. The restore path continues through _MsgShown, which runs a
 * three-diamond grant, and then _FakeRestoreLives, which grants lives and brings the popup back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SmartLocalization;

public class PopUpLose : PopUp {

	public Button buttonMap;
	public Image retry;
	public GameObject get20Lives;
	public GameObject adButton;
	public GameObject fakeShop;
	public GameObject restoreMsg;
	public GameObject mainPanel;
	public GameObject skipButton;
    public GameObject skipTextReplace;
	public GameObject grey;
	public Button restoreButton;

	/// <summary>
	/// True while a LevelManager give-life or general animation runs; Refresh keeps the ad button
	/// hidden during that time.
	/// </summary>
	private bool animating;

	override public void Start(){
		base.Start ();
		buttonMap.colors = button.colors;
    }

	public void Show(bool b,bool timeUp,bool lives){
		// Show(true) and Show(false) must alternate. A second Show(true) without a hide adds every
		// handler twice, so Refresh would run twice per event.
		if (b) {
			LevelManager.instance.OnLivesChanged += Refresh;
			LevelManager.instance.shop.OnShopClosed += OnShopClosed;
			LevelManager.instance.shop.OnShopOpened += OnShopOpened;
			LevelManager.instance.OnDiamondsChanged += Refresh;
			LevelManager.instance.OnGiveLiveAnimationBegin += OnGiveLiveAnimationBegin;
			LevelManager.instance.OnGiveLiveAnimationEnd += OnGiveLiveAnimationEnd;
			LevelManager.instance.OnAnimationBegin += OnGiveLiveAnimationBegin;
			LevelManager.instance.OnAnimationEnd += OnGiveLiveAnimationEnd;
		}else{
			LevelManager.instance.OnLivesChanged -= Refresh;
			LevelManager.instance.shop.OnShopClosed -= OnShopClosed;
			LevelManager.instance.shop.OnShopOpened -= OnShopOpened;
			LevelManager.instance.OnDiamondsChanged -= Refresh;
			LevelManager.instance.OnGiveLiveAnimationBegin -= OnGiveLiveAnimationBegin;
			LevelManager.instance.OnGiveLiveAnimationEnd -= OnGiveLiveAnimationEnd;
			LevelManager.instance.OnAnimationBegin -= OnGiveLiveAnimationBegin;
			LevelManager.instance.OnAnimationEnd -= OnGiveLiveAnimationEnd;
		}
		// A time-up loss with lives enables retry here. In other cases Refresh enables it whenever
		// Lives is above zero.
		if (timeUp) {
			title.text = LanguageManager.Instance.GetTextValue("timeup");
			if (lives) {
				EnableButton ();
			}
		}else{
			title.text = LanguageManager.Instance.GetTextValue("gameover");
		}

        Refresh();
		base.Show (b);
	}

	public void OnShopClosed(){
		InstantShow(true);
	}

	public void OnShopOpened(){
		InstantShow(false);
	}

	/// <summary>
	/// This overload never passes timeUp, so its title is always game over.
	/// </summary>
	override public void Show(bool b){
		Show (b, false, false);
	}

	public void EnableButton(){
		button.interactable = true;
		retry.color = new Color (1f, 1f, 1f, 1f);
		buttonText.enabled = false;
	}

	public void Refresh(){
		// The normal panel appears when lives were restored once before (GastadoVidas is 1) or
		// when lives remain. Otherwise the restore message replaces it.
		if (PlayerPrefs.GetInt ("GastadoVidas") == 1 || LevelManager.instance.Lives > 0) {
			// Skip is offered only past level 4, using the Level pref with a default of 1.
			if (PlayerPrefs.GetInt ("Level", 1) > 4) {
				string suffix = string.Empty;
				if (MapManager.ChaosActive) {
					suffix = "_Chaos";
				}
				// For each level family, skip shows only when the stored furthest level equals the
				// number in the scene name. For example, scene "11_fb_7" with FBLevel 7 shows it
				// and FBLevel 8 hides it. Chaos mode reads the _Chaos keys.
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("fb")) {
					skipButton.SetActive (PlayerPrefs.GetInt ("FBLevel" + suffix, 1).ToString () == UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Replace ("11_fb_", string.Empty));
				} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("tw")) {
					skipButton.SetActive (PlayerPrefs.GetInt ("TWLevel" + suffix, 1).ToString () == UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Replace ("61_tw_", string.Empty));
				} else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Contains ("star")) {
					skipButton.SetActive (PlayerPrefs.GetInt ("STARLevel" + suffix, 1).ToString () == UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Replace ("6_star_", string.Empty));
				}else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name == "96" ){
					skipButton.SetActive(false);
					skipTextReplace.SetActive(true);
				} else {
					skipButton.SetActive (PlayerPrefs.GetInt ("Level" + suffix, 1).ToString () == UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
				}

			} else {
				skipButton.SetActive(false);
				skipTextReplace.SetActive(true);
			}
			// The ad button needs zero diamonds, no running animation, and either an earlier life
			// restore or an earlier hint use.
			adButton.SetActive(LevelManager.instance.Diamonds == 0 && !animating && (PlayerPrefs.GetInt ("GastadoVidas") == 1 || PlayerPrefs.GetInt ("UsadoAyudas", 0) == 1));
			// Shown only at exactly zero lives, which on this branch means GastadoVidas is 1.
			get20Lives.SetActive (LevelManager.instance.Lives == 0);
			if (LevelManager.instance.Lives > 0) {
				EnableButton ();
			}

		} else {
			// With no lives and no earlier restore, the countdown is cancelled and the restore
			// message takes over from the main panel.
			CountDownDaemon.instance.CancelCountDown();
			mainPanel.SetActive (false);
			restoreMsg.SetActive (true);

		}
	}

	/// <summary>
	/// Leaves the restore button disabled until AnimationRoutine finishes, so the lives restore
	/// cannot start during the diamond grant.
	/// </summary>
	public void _MsgShown(){
		SoundManager.instance.PlaySound (1);
		restoreMsg.SetActive (false);
		fakeShop.SetActive (true);
		restoreButton.interactable = false;
		// The coroutine is started on LevelManager, not on this popup, so it keeps running if this
		// popup's object is disabled.
		LevelManager.instance.StartCoroutine (AnimationRoutine ());

	}

	IEnumerator AnimationRoutine(){
		// Refresh is unhooked while the three diamonds are added, so the change does not rebuild
		// the panel mid-animation. It is hooked again right after the grant.
		LevelManager.instance.OnDiamondsChanged -= Refresh;
		// fakeShop and grey stay hidden for the 1.5 s animation so the diamond and lives widgets
		// show through. Both return at the end.
		fakeShop.SetActive (false);
		grey.SetActive (false);
		LevelManager.instance.shop.diamonds.gameObject.SetActive (true);
		LevelManager.instance.shop.diamonds.vidas.gameObject.SetActive (true);
		LevelManager.instance.shop.diamonds.vidaImage.gameObject.SetActive (true);
		// The lives and diamond buttons are blocked until the grant completes and are re-enabled
		// below.
		LevelManager.instance.livesManager.GetComponent<Button> ().interactable = false;
		LevelManager.instance.shop.diamonds.GetComponent<Button> ().interactable = false;
		LevelManager.instance.livesManager.anim.enabled = true;

		LevelManager.instance.livesManager.anim.Play ("GetDiamonds", 0, 0f);
		SoundManager.instance.PlaySound (2);

		yield return new WaitForSeconds (1.5f);
		LevelManager.instance.Diamonds += 3;
		PlayerPrefs.SetInt ("GastadoVidasDiamantes", 1);
		PlayerPrefs.Save();
		LevelManager.instance.OnDiamondsChanged += Refresh;
		LevelManager.instance.shop.diamonds.Refresh ();
		LevelManager.instance.shop.diamonds.GetComponent<Animator> ().enabled = true;
		LevelManager.instance.shop.diamonds.GetComponent<Animator> ().Play ("punchDiamond", 0, 0f);
		grey.SetActive (true);
		fakeShop.SetActive (true);
		LevelManager.instance.livesManager.GetComponent<Button> ().interactable = true;
		LevelManager.instance.shop.diamonds.GetComponent<Button> ().interactable = true;
		PlayerPrefs.Save();
		restoreButton.interactable = true;

	}

	/// <summary>
	/// GastadoVidas is set before the lives are granted, so any later Refresh takes the
	/// normal-panel branch and not the restore message.
	/// </summary>
	public void _FakeRestoreLives(){
		SoundManager.instance.PlaySound (1);
		PlayerPrefs.SetInt ("GastadoVidas", 1);
		PlayerPrefs.Save();
		LevelManager.instance._Get20Lives ();
		fakeShop.SetActive (false);
		InstantShow (true);
	}

	/// <summary>
	/// Hides the panel and ad button while LevelManager animates. The end handler clears the flag,
	/// shows the panel again and refreshes.
	/// </summary>
	public void OnGiveLiveAnimationBegin(){
		animating = true;
		grey.SetActive (false);
		mainPanel.SetActive (false);
		adButton.SetActive (false);
	}

	public void OnGiveLiveAnimationEnd(){
		animating = false;
		mainPanel.SetActive (true);
		grey.SetActive (true);
		Refresh ();
	}

}
