/*
 * Popup for a collected piece. Start tints the button with the level color tied to the current
 * piece, shows the piece count out of five, and picks the piece sprite. _GoToMap fades out and
 * loads the Map scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopUpPiece : PopUp {
	public Sprite[] sprites;
	public Image image;
	public Text leveltext;
	public Fade fade;

	override public void Start(){
		Color disabled =  ColorManager.LevelTextColor("1");
		Color buttonColor = ColorManager.LevelTextColor ("1");
		// Each piece index maps to a level name passed to ColorManager. An index outside 0–4 keeps
		// the level 1 color set above.
		switch(PieceManager.currentPiece){
		case 0:
			disabled =  ColorManager.LevelTextColor("1");
			buttonColor = ColorManager.LevelTextColor ("1");
			break;
		case 1:
			disabled =  ColorManager.LevelTextColor("31");
			buttonColor = ColorManager.LevelTextColor ("31");
			break;
		case 2:
			disabled =  ColorManager.LevelTextColor("51");
			buttonColor = ColorManager.LevelTextColor ("51");
			break;
		case 3:
			disabled =  ColorManager.LevelTextColor("66");
			buttonColor = ColorManager.LevelTextColor ("66");
			break;
		case 4:
			disabled =  ColorManager.LevelTextColor("76");
			buttonColor = ColorManager.LevelTextColor ("76");
			break;

		}
		leveltext.text = (PieceManager.currentPiece + 1) + "/" + 5;
		int offset = 0;
		if (MapManager.ChaosActive) {
			offset = 1;
		}
		// sprites holds five normal images followed by five chaos images. For example, piece 2 in
		// chaos mode uses index 7.
		image.sprite = sprites[PieceManager.currentPiece + (5 * offset)];
		// The disabled and pressed states share this color at reduced alpha.
		disabled.a = 0.7058824f;
		ColorBlock cb = button.colors;
		cb.normalColor = buttonColor;
		cb.highlightedColor = buttonColor;
		cb.disabledColor = disabled;
		cb.pressedColor = disabled;
		button.colors = cb;

	}

	public void _GoToMap(){
		StartCoroutine (GoToMap ());
	}
	IEnumerator GoToMap(){
		fade.FadeOut ();
		yield return new WaitForSeconds (0.1333336f);
		SceneManager.LoadScene ("Map");
	}
}
