/*
 * In-level hint purchase popup. It shows the current hint count, copies the base button and title
 * colors onto its own controls, and stops ball play while visible. QuitPurchases hides it and
 * opens the pause popup instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpShotHelp : PopUp {
	public Text currentHelps;

	public PopUpPause pause;
	public Button bPrecio1, bPrecio2, buttonOk;
	public Image simbolo;
	public Text ayudas;

	override public void Start(){
		currentHelps.text = PurchaseManager.Hints + "";
		base.Start ();

		bPrecio1.colors = button.colors;
		bPrecio2.colors = button.colors;
		buttonOk.colors = button.colors;
		simbolo.color = title.color;
		ayudas.color = title.color;
	}


	public void QuitPurchases(){
		Show (false);
		pause.Show (true);
	}

	override public void Show(bool b){
		base.Show (b);
		if (b) {
			LevelManager.instance.ballManager.playing = false;
		} else {
			LevelManager.instance.ballManager.playing = true;
		}
	}

}
