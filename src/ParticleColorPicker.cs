/*
 * Each frame, tints every live particle with ColorManager.bc.
 */
using UnityEngine;

public class ParticleColorPicker : MonoBehaviour {

	public ParticleSystem ps;

	// Update is called once per frame
	void Update ()
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		ps.GetParticles(particles);
		Color c = ColorManager.bc;
		for (int i=0; i < particles.Length; i++)
		{
		    // startColor is a Color32, so its byte alpha is divided by 255 to fit Color's 0 to 1
		    // range.
		    particles[i].startColor = new Color(c.r, c.g, c.b, particles[i].startColor.a / 255f);
		}
		ps.SetParticles(particles, ps.particleCount);
	}
}
