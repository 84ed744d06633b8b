/*
 * Replaces the physics bounce: it zeroes the ball's velocity and pushes it with BallManager.FORCE
 * along the reversed first contact normal.
 */
using UnityEngine;

public class PerfectBlockManager : BlockManager {

	public override void OnCollisionExit2D (Collision2D other)
	{

        other.rigidbody.velocity = Vector2.zero;
        other.rigidbody.AddForce(other.contacts[0].normal.normalized * -1 * BallManager.FORCE);
        
    }
}
