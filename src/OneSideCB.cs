/*
 * A shape that starts as a trigger on layer 2. When something leaves the trigger, the shape turns
 * solid on layer 8, plays "aparecer", disables the padre animator and reports a hit to the
 * manager. Once active, further collisions only shake the camera.
 */
using UnityEngine;

public class OneSideCB : ChangingBlock {
	bool activado = false;
	public Animator anim;
	public Animator padre;

	void OnTriggerExit2D (Collider2D other)
	{
		anim.SetBool("aparecer", true);
		gameObject.GetComponent<PolygonCollider2D>().isTrigger= false;
		activado = true;
		gameObject.layer = 8;
		// Null is passed because the manager's override never reads the collision.
		cbm.OnCollisionExit2D(null);
		if (padre != null) padre.enabled = false;
	}

	public override void OnCollisionExit2D (Collision2D other)
	{
		if (!activado)
		{
			base.OnCollisionExit2D(other);	
		}
		else
		{
			iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
		}
	}

	public override void RestoreBlock ()
	{
		gameObject.layer = 2;
		gameObject.GetComponent<PolygonCollider2D>().isTrigger= true;
		activado = false;
		// Skipped when the animator is inactive, such as while the manager's cycling hides this
		// shape.
		if (anim.isActiveAndEnabled) anim.SetBool("aparecer", false);
		if (padre != null) padre.enabled = true;
	}
}
