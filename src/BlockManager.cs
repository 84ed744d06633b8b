/*
 * Handles a breakable block: when a collision ends, it records its scale, calls
 * LevelManager.DecreaseBlock, moves to layer 0, plays the punch and fade tweens, spawns impact
 * particles, shakes the camera and plays sound 0. RestoreBlock undoes this by putting the block
 * back on layer 8, stopping the tweens, restoring the scale and resetting the colour to opaque
 * white.
 */
using UnityEngine;

public class BlockManager : MonoBehaviour {
	
	public GameObject impactParticlesPrefab;
	public GameObject impactParticlesPrefab2;
	public Vector3 initialScale;

	public void Start()
	{
		if (MapManager.ChaosActive)
		{
			impactParticlesPrefab = impactParticlesPrefab2;
		}
	}

	public virtual void OnCollisionExit2D (Collision2D other)
	{
		// The scale is captured before the punch tween changes it, so RestoreBlock can put it
		// back.
		initialScale = transform.localScale;
		LevelManager.instance.DecreaseBlock();
		gameObject.layer = 0;
		iTweenEvent.GetEvent(gameObject, "Punch Scale").Play();
		iTweenEvent.GetEvent(gameObject, "Color Alpha").Play();
		GameObject instance = Instantiate(impactParticlesPrefab, other.contacts[0].point, Quaternion.identity) as GameObject;
		// Particles face opposite the first contact normal; this relies on at least one contact.
		instance.transform.forward = -other.contacts[0].normal;
		iTweenEvent.GetEvent(Camera.main.gameObject, "Shake").Play();
        SoundManager.instance.PlaySound(0);
	}

	public virtual void RestoreBlock()
	{
		gameObject.layer = 8;
		iTweenEvent.GetEvent(gameObject, "Punch Scale").Stop();
		iTweenEvent.GetEvent(gameObject, "Color Alpha").Stop();
		// Skipped while initialScale is still zero, for example before any hit has recorded it.
		if (initialScale != Vector3.zero)
		{
			transform.localScale = initialScale;
		}
		GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
	}
}
