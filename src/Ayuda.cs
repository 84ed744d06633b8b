/*
 * Shows the hint button with its hint count and reveals the current scene's hint objects. Refresh
 * runs on Start and again whenever LevelManager raises OnHelpsChanged. The hints used are stored
 * per scene under the PlayerPrefs key "ayuda", plus "_Chaos" in chaos mode, plus "_" and the scene
 * name, and capped at 2. A count of 1 shows the point and 2 also shows the arrow. Activar either
 * spends a hint or opens the shop.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class Ayuda : MonoBehaviour {

	public Animator anim;
	public ShopManager shop;

	public Text ayudas;
	public Image imageAyudas;

	public bool mapa=false;
	
	// Use this for initialization
	public void Start () {

		if(LevelManager.instance!=null){
			LevelManager.instance.OnHelpsChanged += Refresh;
		}


		Refresh();
	}

	public void Sonar(){
		SoundManager.instance.PlaySound(1);
	}

	
	public virtual void Refresh(){
		// The button stays hidden and disabled only outside chaos while the saved Level (default
		// 1) is at most 4 and UsadoAyudas is 0. For example, Level 3 with UsadoAyudas 0 hides it,
		// while Level 5 shows it.
		if(!MapManager.ChaosActive && PlayerPrefs.GetInt("Level",1)<=4 && PlayerPrefs.GetInt("UsadoAyudas",0)==0){
			ayudas.gameObject.SetActive(false);
			imageAyudas.gameObject.SetActive(false);
			GetComponent<Button>().interactable = false;
		} else {
			ayudas.gameObject.SetActive(true);
			imageAyudas.gameObject.SetActive(true);
			GetComponent<Button>().interactable = true;
		}


		ActualizarTexto();
		MostrarAyudas();


	}

	public void ActualizarTexto(){
		if(LevelManager.instance!=null){
			// Inside a level the count comes from LevelManager.Helps; elsewhere, such as the map,
			// it comes from PurchaseManager.Hints.
			ayudas.text = LevelManager.instance.Helps+"";
		} else {
			ayudas.text = PurchaseManager.Hints+"";
		}
	}

	// Llamadas en eventos de animación
	public void MostrarFlecha(){
		LevelManager.instance.flecha.SetActive(true);
	}

	public void MostrarPunto(){
		LevelManager.instance.punto.SetActive(true);
	}

	public void MostrarAyudas(){
		string chaos = "";
		if(MapManager.ChaosActive){
			chaos = "_Chaos";
		}

		// For scene "X" in chaos mode the key becomes "ayuda_Chaos_X".
		int ayudas = PlayerPrefs.GetInt("ayuda"+chaos+"_"+SceneManager.GetActiveScene().name,0);
		
		if(ayudas>=1){
			MostrarPunto();
		}

		if(ayudas>=2){
			MostrarFlecha();
		}


	}

	public static int NAyudas(){
		string chaos = "";
		if(MapManager.ChaosActive){
			chaos = "_Chaos";
		}
		return PlayerPrefs.GetInt("ayuda"+chaos+"_"+SceneManager.GetActiveScene().name,0);

	}

	// Estado de las Ayudas 1= 1 vez, 2 = las 2 veces
	public virtual void ShowHelp(){
		string chaos = "";
		if(MapManager.ChaosActive){
			chaos = "_Chaos";
		}

		int ayudas = PlayerPrefs.GetInt("ayuda"+chaos+"_"+SceneManager.GetActiveScene().name,0);
		
		// Each call below the cap raises the stored count by one, reveals the next hint and spends
		// one purchased hint. At 2 the call does nothing.
		if(ayudas<2){
			ayudas++;
			PlayerPrefs.SetInt("ayuda"+chaos+"_"+SceneManager.GetActiveScene().name,ayudas);
			PlayerPrefs.Save();
			MostrarAyudas();
			PurchaseManager.Hints--;
			this.ayudas.text = PurchaseManager.Hints+"";
		}

	}

	public virtual void Activar(){
		// On the map this opens the shop directly. In a level it acts only while the ball manager
		// is playing, and with no hints left it stops time and opens the shop instead.
		if(mapa==true){
			shop.Show(true);
		} else if(LevelManager.instance.ballManager.playing){

			if(PurchaseManager.Hints <= 0 ){
				LevelManager.instance.StopTime();
				shop.ShowWithPause();
			}else {
				SoundManager.instance.PlaySound(1);
				ShowHelp();
			}
		}
	}
}
