/*
 * Shows the player's diamond count on a button, reading the total from PurchaseManager.Diamonds
 * and refreshing whenever LevelManager raises OnDiamondsChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondsManager : MonoBehaviour {

	public int currentDiamonds;
	public Text vidas;
	public Text moreThanOne;
	public Image vidaImage;
	
	void Start(){
		Initialize ();
	}

	public void Initialize(){		
		// Despertamos al DiamondsManager en cada nivel para que se actualize su contenido
		if(LevelManager.instance != null){
			LevelManager.instance.OnDiamondsChanged += Refresh;	
		}
		Refresh ();
	}
	public void AddDiamonds(int nDiamonds){
		currentDiamonds = currentDiamonds + nDiamonds;
		vidas.text = currentDiamonds.ToString() + "";			
		PlayerPrefs.SetInt("currentDiamonds",currentDiamonds);
		PlayerPrefs.Save ();
		Refresh();
	}

	public void Refresh(){
		// The count, icon and button stay hidden and disabled until diamonds have been spent on
		// lives or the saved level passes 4. For example, level 3 with nothing spent hides them.
		if(PlayerPrefs.GetInt("GastadoVidasDiamantes",0)==0 && PlayerPrefs.GetInt("Level",1)<=4){
			vidas.gameObject.SetActive(false);
			vidaImage.gameObject.SetActive(false);
			GetComponent<Button>().interactable = false;
		} else {
			vidas.gameObject.SetActive(true);
			vidaImage.gameObject.SetActive(true);
			GetComponent<Button>().interactable = true;
		}
		currentDiamonds = PurchaseManager.Diamonds;
		vidas.text = currentDiamonds.ToString() + "";
	}

	public void Sonar(){
		SoundManager.instance.PlaySound(1);
	}
}
