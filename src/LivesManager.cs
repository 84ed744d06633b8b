using UnityEngine;
using UnityEngine.UI;

public class LivesManager : MonoBehaviour
{
	public const int MAXLIVES = 20;
	//En esta variable guardaremos la cantidad de vidas actuales
	public int currentLives;

	//Estos son los elementos UI que reflejan cuantas vidas nos quedan
	public Text vidas;
	public Image vidaImage;

	public Animator anim;

	private bool initialized;

	//Lo primero que hacemos es descargar el Save y ponemos en la variable load aquellos datos que tenemos guardados acerca de lo que se consiguio

	public void Initialize()
	{
		initialized = false;
		ResetLives ();
		if (PurchaseManager.IsPremium) {
			currentLives = LivesManager.MAXLIVES;
			vidaImage.gameObject.SetActive (false);
			vidas.gameObject.SetActive (false);
			PlayerPrefs.SetInt ("Lives", currentLives);
			PlayerPrefs.Save ();

		} else {
			int vidasRestantes = PlayerPrefs.GetInt ("Lives", LivesManager.MAXLIVES);
			initialized = true;
			AddLives (vidasRestantes);
		}
	}

	public void Sonar()
	{
		SoundManager.instance.PlaySound (1);
	}

	//Esta funcion es la invocada cuando se pierde una vida. Se dispara desde el controlador del nivel
	public void AddLives(int nLives)
	{
		if (!PurchaseManager.IsPremium && initialized) {
			if (currentLives + nLives > LivesManager.MAXLIVES) {
				currentLives = LivesManager.MAXLIVES;
			} else {
				currentLives += nLives;
			}
			PlayerPrefs.SetInt ("Lives", currentLives);
			PlayerPrefs.Save ();
			vidas.text = currentLives + "";
		}
	}

	private void ResetLives()
	{
		currentLives = 0;
	}
}
