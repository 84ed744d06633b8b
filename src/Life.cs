/*
 * Shows one life icon, either by playing the add or lose animation or, without animation, by
 * stopping the animator and setting the image's visibility directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class Life : MonoBehaviour {

	public Animator animator;
	public Image image;

	public void Add(bool anim)
	{
		if (anim) {
			animator.enabled = true;
			animator.Play("Life_Add");
		} else {
			Show (true);
		}
	}

	public void Lose(bool anim)
	{
		if (anim) {
			animator.enabled = true;
			animator.Play("Life_Lose");
		} else {
			Show (false);
		}
	}

	public void Show (bool b)
	{
		animator.enabled = false;
		transform.localScale = Vector3.one;
		image.enabled = b;
	}
}
