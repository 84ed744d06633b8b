/*
 * A shape that takes two hits. The first hit only plays effects, sets the "desaparecer" animator
 * flag and marks the manager for restoring; the second goes through the normal ChangingBlock path.
 */
using UnityEngine;

public class DoubleCB : ChangingBlock {
	
	public Animator anim;
	public int toques = 1;

	public override void OnCollisionExit2D (Collision2D other)
	{
		if (toques > 0)
		{
			GameObject instance = Instantiate(impactParticlesPrefab, other.contacts[0].point, Quaternion.identity) as GameObject;
			instance.transform.forward = -other.contacts[0].normal;
			iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
			toques--;
			anim.SetBool("desaparecer", true);
			// The manager is marked for restoring without stopping its cycle or changing the block
			// count.
			cbm.restored = false;
			LevelManager.instance.restoreAllChanging = true;
		}
		else
		{
			base.OnCollisionExit2D(other);
		}
	}

	public override void RestoreBlock ()
	{
		// Resets to one spare hit before the base restore.
		toques = 1;
		anim.SetBool("desaparecer", false);
		base.RestoreBlock ();
	}
}
