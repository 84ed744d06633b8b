/*
 * Runs a scripted hint tutorial as a numbered state machine. Each NextState call increments state
 * and applies that step's UI changes. Some steps advance themselves, through GoNextState after
 * 1.2s, DarDiamantes after 1.5s, or a direct recursive call. During the tutorial a fake help
 * button and a fake shop are used, and the real help is only enabled at the final step.
 * RefreshLevel then saves UsadoAyudas so that Ayuda.Refresh shows the real button from then on,
 * and starts the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class HelpTutorial : PopUp {
	
	// Separar Juego del Tutorial
	public int state = 0;
	//Animator
	public Animator anim;

	// Variables acceso rápido
	public Level4Manager level;


	// Variables que mostrar
	public Text instrucciones;

	//Prevenir que se puedan abrir los iconos en el tutorial!
	public GameObject iconContainer;
	public GameObject[] icons;
	public ShopManager fakeShop;
	public ShopManager realShop;

	public Ayuda fakeHelp;
	public Ayuda realHelp;

	
	/// <summary>
	/// After 0.8s the punch animation plays only if the tutorial is still at step 1. It is then set
	/// to play automatically either way.
	/// </summary>
	private IEnumerator PlayPunchy(){
		yield return new WaitForSeconds(.8F);
		if(state ==1){
			iTweenEvent.GetEvent(fakeHelp.gameObject, "punchy").Play();
		}
		iTweenEvent.GetEvent(fakeHelp.gameObject, "punchy").playAutomatically = true;
	}

	public void NextState(){
		// The increment comes before the switch, so the first call runs case 1. States above 15
		// match no case and do nothing.
		state++;
		Debug.Log(state);
		switch(state){
			case 1:
				StartCoroutine(PlayPunchy());
				fakeHelp.gameObject.SetActive(true);
				iconContainer.SetActive(false);
				LevelManager.instance.shop.diamonds.GetComponent<Button>().interactable = false;
				SoundManager.instance.PlaySound(1);
				level.negro.SetActive(true);
				level.pauseIcon.GetComponent<Button>().interactable = false;
				Show(false);
				break;
			case 2:
				title.gameObject.SetActive(false);
				level.negro.SetActive(false);
				SoundManager.instance.PlaySound(1);
				instrucciones.text = LanguageManager.Instance.GetTextValue("TutoHelp1");
				iTweenEvent.GetEvent(fakeHelp.gameObject, "punchy").Stop();
				fakeHelp.transform.localScale = Vector3.one;
				Show(true);
				break;
			case 3:
				SoundManager.instance.PlaySound(2);
				SoundManager.instance.PlaySound(1);
				// Mostramos la vidas
				level.dim.vidas.gameObject.SetActive(true);
				level.dim.vidaImage.gameObject.SetActive(true);
				// The coroutine runs on the level's component and, when it ends, calls NextState
				// to reach step 4.
				level.StartCoroutine(DarDiamantes());
				Show(false);
				break;
			case 4:
				fakeHelp.GetComponent<Button>().interactable = false;
				// Step 4 only disables the fake button and falls straight through to step 5 by
				// recursion.
				NextState();
				break;
			case 5:
				SoundManager.instance.PlaySound(1);
				Show(false);
				level.negro.SetActive(false);
				fakeShop.Show(true);
				fakeShop.diamonds.gameObject.SetActive(true);
				fakeShop.diamonds.vidas.gameObject.SetActive(true);
				fakeShop.diamonds.vidaImage.gameObject.SetActive(true);
				break;
			case 6:
				// The fake shop grants one hint, then GoNextState moves to step 7 after 1.2s.
				fakeShop._Get1Help();
				fakeShop.Show(false);
				fakeShop.diamonds.gameObject.SetActive(true);
				fakeShop.diamonds.vidas.gameObject.SetActive(true);
				fakeShop.diamonds.vidaImage.gameObject.SetActive(true);
				level.StartCoroutine(GoNextState());
				break;
			case 7:
				Show(true);
				fakeShop.Show(false);
				instrucciones.text = LanguageManager.Instance.GetTextValue("TutoHelp3");
				break;
			case 8:
				SoundManager.instance.PlaySound(1);
				fakeShop.Show(true);
				Show(false);
				break;
			case 9:
				fakeShop._Get1Help();
				fakeShop.Show(false);
				fakeShop.diamonds.gameObject.SetActive(true);
				fakeShop.diamonds.vidas.gameObject.SetActive(true);
				fakeShop.diamonds.vidaImage.gameObject.SetActive(true);
				// Refreshing the fake button makes it show the hint just granted.
				fakeHelp.Refresh();
				level.StartCoroutine(GoNextState());
				break;		
			case 10:
				instrucciones.text = LanguageManager.Instance.GetTextValue("TutoHelp4");
				Show(true);
				fakeShop.Show(false);
				break;	
			case 11:
				LevelManager.instance.shop.diamonds.GetComponent<Button>().interactable = false;
				SoundManager.instance.PlaySound(1);
				level.negro.SetActive(true);
				Show(false);
				level.StopTime();
				fakeHelp.GetComponent<Button>().interactable = true;
				fakeShop.Show(false);
				break;	
			case 12:
				level.negro.SetActive(false);
				SoundManager.instance.PlaySound(1);
				iTweenEvent.GetEvent(fakeHelp.gameObject, "punchy").Stop();
				fakeHelp.transform.localScale = Vector3.one;
				fakeShop.Show(false);
				// Ayuda.Activar either uses a hint through ShowHelp or opens the shop. Steps 12
				// and 14 each trigger it, matching the two-hint cap per scene.
				fakeHelp.Activar();
				break;
			case 13:
				SoundManager.instance.PlaySound(1);
				level.negro.SetActive(true);
				fakeShop.Show(false);
				fakeHelp.GetComponent<Button>().interactable = true;
				Show(false);
				break;
			case 14:
				level.negro.SetActive(false);
				SoundManager.instance.PlaySound(1);
				iTweenEvent.GetEvent(fakeHelp.gameObject, "punchy").Stop();
				fakeHelp.transform.localScale = Vector3.one;
				fakeShop.Show(false);
				fakeHelp.Activar();
				break;
			case 15:
				SoundManager.instance.PlaySound(1);
				RefreshLevel();
				break;	
		}
	}

	public IEnumerator GoNextState(){
		yield return new WaitForSeconds(1.2f);
		NextState();
	}

	public IEnumerator DarDiamantes(){

		// The three diamonds and the DadoDiamantes flag are saved at once. The displayed count
		// only updates after the 1.5s animation wait.
		PurchaseManager.Diamonds += 3;

		LevelManager.instance.shop.diamonds.GetComponent<Button>().interactable = false;
		level.livesManager.anim.enabled = true;
		level.livesManager.anim.Play("GetDiamonds",0,0);


		PlayerPrefs.SetInt("DadoDiamantes",1);
		PlayerPrefs.Save();

		yield return new WaitForSeconds(1.5f);

		level.dim.vidas.text = PurchaseManager.Diamonds+"";
		level.dim.GetComponent<Animator>().enabled = true;
		level.dim.GetComponent<Animator>().Play("punchDiamond",0,0);

		NextState();
	}

	public void MostrarPanel(){
		// This enables the fake button directly, bypassing the visibility conditions in
		// Ayuda.Refresh.
		fakeHelp.ayudas.gameObject.SetActive(true);
		fakeHelp.imageAyudas.gameObject.SetActive(true);
		fakeHelp.GetComponent<Button>().interactable = true;
		iTweenEvent.GetEvent(fakeHelp.gameObject, "punchy").Play();
	}

	public void RefreshLevel(){
		level.livesManager.GetComponent<Button>().interactable = true;
		level.shop.diamonds.GetComponent<Button>().interactable = true;
		fakeHelp.gameObject.SetActive(false);
		fakeShop.gameObject.SetActive(false);
		level.pauseIcon.GetComponent<Button>().interactable = true;
		realHelp.gameObject.SetActive(true);
		// With UsadoAyudas set to 1, Ayuda.Refresh no longer hides the real button on levels up to
		// 4.
		PlayerPrefs.SetInt("UsadoAyudas",1);
		PlayerPrefs.Save();
		level.ActivarLevel();
	}

	
}
