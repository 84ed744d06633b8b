/*
 * A shape that never breaks: every hit spawns particles and shakes the camera, but only the first
 * one after each restore is reported to the manager.
 */
using UnityEngine;

public class UnbreakableCB : ChangingBlock {

	bool touched = false;

	public override void OnCollisionExit2D (Collision2D other)
	{
		GameObject instance = Instantiate(impactParticlesPrefab, other.contacts[0].point, Quaternion.identity) as GameObject;
		instance.transform.forward = -other.contacts[0].normal;
		iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
		if (!touched)
		{
			touched = true;
			// The touched flag makes sure the manager is notified only once between restores.
			cbm.OnCollisionExit2D(other);
		}
	}

	public override void RestoreBlock ()
	{
		touched = false;
	}
}
