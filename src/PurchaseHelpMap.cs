/*
 * Map-screen hint purchase popup. Start shows the hint count and copies the base button and title
 * colors onto its controls, without calling base.Start. QuitPurchases just hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseHelpMap : PopUp {

	public Text currentHelps;
	public Button bPrecio1, bPrecio2, buttonOk;
	public Image simbolo;
	public Text ayudas;

	override public void Start(){
		currentHelps.text = PurchaseManager.Hints + "";
		bPrecio1.colors = button.colors;
		bPrecio2.colors = button.colors;
		buttonOk.colors = button.colors;
		simbolo.color = title.color;
		ayudas.color = title.color;
	}


	public void QuitPurchases(){
		Show (false);
	}


}
