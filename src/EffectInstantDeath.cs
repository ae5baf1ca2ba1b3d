/*
 * Deals the enemy's Health as damage each frame until the base ends the effect.
 */
using UnityEngine;

public class EffectInstantDeath : Effect {
	private void OnEnable() {
		base.OnEnable();
	}
	
	private void Update() {
		base.Update();
		if (m_enemy == null) {
			return;
		}
		m_enemy.ApplyDamage(m_enemy.Health, true);
	}
}
