/*
 * Lets a UI event switch every GlowEffect into its repeating pulse.
 */
using UnityEngine;

public class GlowController : MonoBehaviour {

	public void Loop() {
		GlowEffect.loop = true;
	}
}
