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
		Color col =  ColorManager.LevelTextColor("1");
		Color aux = ColorManager.LevelTextColor ("1");
		switch(PieceManager.currentPiece){
		case 0:
			col =  ColorManager.LevelTextColor("1");
			aux = ColorManager.LevelTextColor ("1");
			break;
		case 1:
			col =  ColorManager.LevelTextColor("31");
			aux = ColorManager.LevelTextColor ("31");
			break;
		case 2:
			col =  ColorManager.LevelTextColor("51");
			aux = ColorManager.LevelTextColor ("51");
			break;
		case 3:
			col =  ColorManager.LevelTextColor("66");
			aux = ColorManager.LevelTextColor ("66");
			break;
		case 4:
			col =  ColorManager.LevelTextColor("76");
			aux = ColorManager.LevelTextColor ("76");
			break;

		}
		leveltext.text = (PieceManager.currentPiece + 1) + "/" + 5;
		int offset = 0;
		if (MapManager.ChaosActive) {
			offset = 1;
		}
		image.sprite = sprites[PieceManager.currentPiece + (5 * offset)];
		col.a = 0.7058824f;
		ColorBlock cb = button.colors;
		cb.normalColor = aux;
		cb.highlightedColor = aux;
		cb.disabledColor = col;
		cb.pressedColor = col;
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
