/*
 * Shows the player's total stars out of 642 when chaos is unlocked, or out of 321 otherwise. It
 * also passes the chaos flag to the attached Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsManager : MonoBehaviour {

	public Text textoEstrellas;
	
	public void Refresh(){
		GetComponent<Animator> ().SetBool ("chaos", MapManager.CanChaos);
		if (MapManager.CanChaos) {
			textoEstrellas.text = PopUpLastLevel.GetTotalStars () + "/" + 642;
		} else {
			textoEstrellas.text = PopUpLastLevel.GetTotalStars () + "/" + 321;
		}
	}
}
