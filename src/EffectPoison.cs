/*
 * Slows its enemy once and deals damage every interval while active; on ending, the slowdown is
 * reversed by passing the negated reduction.
 */
using UnityEngine;

public class EffectPoison : Effect {
	[SerializeField] private float m_damage;
	[SerializeField] private float m_speedReduction;
	[SerializeField] private float m_interval;
	
	private float m_intervalTime;
	private bool m_speedReduced;	
	
	public float Damage {
		get { return m_damage; }
		set { m_damage = value; }
	}
	
	public float SpeedReduction {
		get { return m_speedReduction; }
		set { m_speedReduction = value; }
	}
	
	public float Interval {
		get { return m_interval; }
		set { m_interval = value; }
	}
	
	private void OnEnable() {
		base.OnEnable();
	}
	
	private void Update() {
		base.Update();

		if (m_enemy == null) {
			return;
		}
		
		if (!m_speedReduced) {
			m_enemy.ReduceSpeed(m_speedReduction);
			m_speedReduced = true;
		}
		
		// Subtracting rather than zeroing keeps the overshoot: with interval 1, a time of 1.02
		// deals damage and carries 0.02 forward, and the frame that deals damage adds no time.
		if (m_intervalTime >= m_interval) {
			m_enemy.ApplyDamage(m_damage, false);
			m_intervalTime -= m_interval;
		} else {
			m_intervalTime += Time.deltaTime;
		}
	}
	
	protected override void Reset() {
		base.Reset();
		m_intervalTime = 0f;
		// Cleared so the next spawn from the pool slows its enemy again.
		m_speedReduced = false;
	}
	
	protected override void EffectEnd() {
		base.EffectEnd();
		
		if (m_enemy != null && m_speedReduced) {
			m_enemy.ReduceSpeed(-m_speedReduction);
		}
	}
}
