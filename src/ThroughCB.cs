/*
 * A changing block that things pass through on trigger entry: it ends cbm's contact, disables its
 * collider and unsets "aparecer". RestoreBlock reverses this.
 */
using UnityEngine;

public class ThroughCB : ChangingBlock {
	public Collider2D col;
	public Animator anim;

	public void OnTriggerEnter2D(Collider2D other)
	{
		cbm.OnCollisionExit2D(null);
		col.enabled = false;
		anim.SetBool("aparecer", false);
	}

	public override void RestoreBlock ()
	{
		col.enabled = true;
		if (anim.isActiveAndEnabled) anim.SetBool("aparecer", true);
	}
}
