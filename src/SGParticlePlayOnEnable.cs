/*
 * Restarts the assigned particle system and its children each time this object is enabled.
 */
using UnityEngine;

public class SGParticlePlayOnEnable : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem m_particle;
	
	private void OnEnable()
	{
		m_particle.Stop(true);
		m_particle.Play(true);
	}
}
