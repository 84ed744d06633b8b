/*
 * Forwards EndText to the assigned EndTextManager, which starts its ball animation.
 */
using UnityEngine;

public class EndContainer : MonoBehaviour {

	public EndTextManager et;

	public void EndText(){

		et.AnimateBall ();

	}

}
