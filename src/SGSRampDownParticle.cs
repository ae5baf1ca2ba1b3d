/*
 * On enable, starts a legacy particle emitter at its original rates for m_delayIncremenetTime
 * seconds. After that, it scales the min and max emission by a factor that falls from
 * m_rampDownTime to zero at one unit per second.
 */
using UnityEngine;

public class SGSRampDownParticle : MonoBehaviour
{
	[SerializeField]
	private float m_delayIncremenetTime;
	
	[SerializeField]
	private float m_rampDownTime;
	
	private float m_delayTime;
	
	private float m_origMinEmission;
	private float m_origMaxEmission;	
	
	private float m_rampDownStateTime;
	
	private void Awake()
	{
		if(m_origMinEmission <= 0)
			m_origMinEmission = particleEmitter.minEmission;
		
		if(m_origMaxEmission <= 0)
			m_origMaxEmission = particleEmitter.maxEmission;
	}
	
	private void OnEnable()
	{
		// Restoring the captured rates undoes the previous ramp-down, so each enable starts at
		// full emission.
		if(m_origMinEmission > 0)
			particleEmitter.minEmission = m_origMinEmission;
		
		if(m_origMaxEmission > 0)
			particleEmitter.maxEmission = m_origMaxEmission;
		
		m_rampDownStateTime = m_rampDownTime;
		
		m_delayTime = 0;
		
        particleEmitter.emit = false;
	}
	
	private void Update()
	{			
		if(m_delayTime + m_delayIncremenetTime > 0)
			m_delayTime -= Time.deltaTime;
		
		if(m_delayTime <= 0 && !particleEmitter.emit)
			particleEmitter.emit = true;
		
		if(m_delayTime + m_delayIncremenetTime <= 0)
		{
			// The factor is the time left, so an m_rampDownTime of 2 gives twice the original
			// rates at the first ramp frame, the original rates a second later, and zero after two
			// seconds.
			particleEmitter.minEmission = m_origMinEmission * m_rampDownStateTime;
			particleEmitter.maxEmission = m_origMaxEmission * m_rampDownStateTime;
			m_rampDownStateTime -= Time.deltaTime;
			
			if(m_rampDownStateTime < 0)
				m_rampDownStateTime = 0;
		}
	}
}
