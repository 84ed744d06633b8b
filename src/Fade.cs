/*
 * Plays the named fade-out or fade-in state on the animator.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

	public Animator animator;

	public void FadeOut()
	{
		animator.Play("Fade Out");
	}

	public void FadeIn()
	{
		animator.Play("Fade In");		
	}
}
