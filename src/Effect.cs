/*
 * Base for pooled effects that follow their enemy each frame and, on its death or timeout, run
 * EffectEnd, clear the enemy and time, and despawn.
 */
using UnityEngine;

public abstract class Effect : MonoBehaviour {
	[SerializeField] private float m_duration;
	
	private bool m_infinite;
	
	protected AIEnemy m_enemy;
	protected float m_time;
	
	public AIEnemy Enemy {
		get { return m_enemy; }
		set { m_enemy = value; }
	}
	
	public float Duration {
		get { return m_duration; }
		set { m_duration = value; }
	}
	
	public bool Infinite {
		get { return m_infinite; }
		set { m_infinite = value; }
	}
	
	protected void OnEnable() {
		Reset();
	}
	
	protected void Update() {
		transform.position = m_enemy.transform.position;

		// Ends on death, or once time reaches a positive duration when not infinite; a zero
		// duration lasts until death.
		if (m_enemy.CurrentHealth <= 0f || m_time >= m_duration && m_duration > 0f && !m_infinite) {
			EffectEnd();
			Reset();
			PoolBoss.Despawn(transform);
		} else {
			m_time += Time.deltaTime;
		}
	}
	
	protected virtual void EffectEnd() {}
	
	protected virtual void Reset() {
		m_enemy = null;
		m_time = 0f;
	}
}
