/*
 * Result star. Glow(true) turns its animator on; Glow(false) turns it off and shows sprites[1].
 * Give plays the EstrellaDar animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour {

	public Image im;
	public Sprite[] sprites;
	public Animator anim;

	public void Glow(bool b){
		if (b) {
			anim.enabled = true;
		} else {
			anim.enabled = false;
			im.sprite = sprites [1];
		}
	}

	public void Give(){
		anim.enabled = true;
		anim.Play ("EstrellaDar");
	}
}
