/*
 * Win popup that shows earned stars and optional ad and social buttons. Show(true, …) hooks
 * Refresh and the shop and animation handlers to LevelManager events, and Show(false, …) unhooks
 * them. Refresh reads LevelManager.Stars for the star display. Give3Stars animates the missing
 * stars and sets truco, so later refreshes do not re-glow stars that were just given.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SmartLocalization;


public class PopUpWin : PopUp {
	public Star[] stars;
	public Button moreStars;
	public Text awesome;
	public Button threeStarsButton;
	public GameObject firstSocial;
	public GameObject adButton;
	public GameObject socialButtons;
	public bool truco;


	public void Show(bool b,int stars){
		if (b) {
			LevelManager.instance.OnStarsChanged += Refresh;
			LevelManager.instance.OnDiamondsChanged += Refresh;
			LevelManager.instance.shop.OnShopClosed += OnShopClosed;
			LevelManager.instance.shop.OnShopOpened += OnShopOpened;
			LevelManager.instance.OnAnimationBegin += BeginAnimation;
			LevelManager.instance.OnAnimationEnd += EndAnimation;
			LevelManager.instance.OnPosted += Refresh;
			Refresh ();

		}else{
			LevelManager.instance.OnStarsChanged -= Refresh;
			LevelManager.instance.shop.OnShopClosed -= OnShopClosed;
			LevelManager.instance.shop.OnShopOpened -= OnShopOpened;
			LevelManager.instance.OnAnimationBegin -= BeginAnimation;
			LevelManager.instance.OnAnimationEnd -= EndAnimation;
			LevelManager.instance.OnDiamondsChanged -= Refresh;
			LevelManager.instance.OnPosted -= Refresh;
		}
		Show (b);
	}

	public void OnShopClosed(){
		InstantShow (true);
		Refresh ();
	}

	public void OnShopOpened(){
		InstantShow (false);
	}

	public void ShowStars(int nStars){
		// The two conditions are exact complements, so only one shows: the three-stars offer
		// appears only when hints were used and fewer than three stars were earned.
		awesome.gameObject.SetActive(nStars == 3 || PlayerPrefs.GetInt ("UsadoAyudas", 0) == 0 );
		threeStarsButton.gameObject.SetActive (nStars < 3 && PlayerPrefs.GetInt ("UsadoAyudas", 0) == 1);
		// With truco set, star 0 is left as is. Stars 1 and 2 are dimmed only below three stars,
		// and nothing changes at three.
		if (!truco) {
			for (int i = 0; i < stars.Length; i++) {
				stars [i].Glow (i < nStars);
			}
		} else {
			if (nStars != 3) {
				stars [1].Glow (false);
				stars [2].Glow (false);
			}
		}
			
	}

	public IEnumerator Give3Stars(){
		string suffix = string.Empty;
		if (MapManager.ChaosActive) {
			suffix = "_Chaos";
		}
		// Missing stars are 3 minus the stored score for this scene. For example, a stored 1 gives
		// 2, which animates stars 1 and 2; any other value animates only star 2.
		int estrellasADar = 3 - PlayerPrefs.GetInt ("ScoreLevel"+SceneManager.GetActiveScene().name+suffix,0);
		Debug.Log (estrellasADar);
		truco = true;
		if (estrellasADar == 2) {
			stars [1].Give ();
			SoundManager.instance.PlaySound (6);
			yield return new WaitForSeconds (1f);
		}
		stars [2].Give ();
		SoundManager.instance.PlaySound (6);
		yield return new WaitForSeconds (1f);
	}

	public void BeginAnimation(){
		InstantShow (false);
	}
	public void EndAnimation(){
		InstantShow (true);
	}

	public void Refresh(){
		if (PlayerPrefs.GetInt ("GastadoVidas",0) == 1 || PlayerPrefs.GetInt ("UsadoAyudas",0) == 1) {
			// The ad button always shows at zero diamonds. Otherwise it shows on a 30 percent roll
			// (0–99 below 30) at each refresh, so it can change between refreshes.
			adButton.SetActive (LevelManager.instance.Diamonds == 0 || Random.Range(0,100) < 30);
			// The first social prompt shows only when neither MapManager.Fb nor MapManager.Tw is
			// set.
			firstSocial.SetActive (!MapManager.Fb && !MapManager.Tw);
			socialButtons.SetActive (true);
		} else {
			adButton.SetActive (false);
			firstSocial.SetActive (false);
			socialButtons.SetActive (false);
		}
		ShowStars (LevelManager.instance.Stars);
	}
}
