/*
 * A help button that spends one hint per use, counted per scene. On the first and second uses it
 * opens a tutorial panel after a short delay. With no hints left, or on the map, it opens the shop
 * instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FakeAyuda : Ayuda {

	public HelpTutorial tuto;

	public override void ShowHelp(){
		int usadaAyuda = PlayerPrefs.GetInt("ayuda_"+SceneManager.GetActiveScene().name,0);
		// The per-scene counter stops at 2; at that cap a press spends nothing, but the second
		// tutorial still shows again.
		if(usadaAyuda < 2)
		{
			usadaAyuda+=1;
			PlayerPrefs.SetInt("ayuda_"+SceneManager.GetActiveScene().name,usadaAyuda);
			PlayerPrefs.Save();
			MostrarAyudas();
			PurchaseManager.Hints -= 1;	
			ayudas.text = PurchaseManager.Hints + "";
		}
		if(usadaAyuda==1){
			StartCoroutine(ShowWithTime());
		}

		if(usadaAyuda == 2){
			StartCoroutine(ShowWithTime2());
		}
	}

	public override void Activar(){
		if(mapa){
			shop.Show(true);
		}
		else{
			if(PurchaseManager.Hints<=0){
				LevelManager.instance.StopTime();
				shop.Show(true);
			}else{
				ShowHelp();
			}
		}
	}

	public override void Refresh(){
		// Until UsadoAyudas is set, each refresh resets this scene's counter to 0.
		if(PlayerPrefs.GetInt("UsadoAyudas",0)==0)
		{
			PlayerPrefs.SetInt("ayuda_"+SceneManager.GetActiveScene().name,0);
			PlayerPrefs.Save();
		}
		ActualizarTexto();
		MostrarAyudas();
	}


	// COROUTINES

	public IEnumerator ShowWithTime(){
		GetComponent<Button>().interactable=false;
		yield return new WaitForSeconds(1.5f);
		tuto.Show(true);
		tuto.instrucciones.text = SmartLocalization.LanguageManager.Instance.GetTextValue("TutoHelp5");
	}

	public IEnumerator ShowWithTime2(){

		yield return new WaitForSeconds(1.5f);
		tuto.iconContainer.SetActive(true);
		tuto.icons[0].SetActive(true);
		tuto.icons[1].SetActive(true);
		tuto.Show(true);
		tuto.instrucciones.text = SmartLocalization.LanguageManager.Instance.GetTextValue("TutoHelp6");
	}
}
