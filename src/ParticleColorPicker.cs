using UnityEngine;

public class ParticleColorPicker : MonoBehaviour {

	public ParticleSystem ps;

	// Update is called once per frame
	void Update ()
	{
		// Buffer sized to the live particle count each frame; the same count is written back.
		ParticleSystem.Particle[] m_Particles = new ParticleSystem.Particle[ps.particleCount];
		ps.GetParticles(m_Particles);
		Color c = ColorManager.bc;
		for (int i=0; i < m_Particles.Length; i++)
		{
		    m_Particles[i].startColor = new Color(c.r, c.g, c.b, m_Particles[i].startColor.a / 255f);
		}
		ps.SetParticles(m_Particles, ps.particleCount);
	}
}
