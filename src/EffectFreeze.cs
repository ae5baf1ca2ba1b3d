/*
 * Keeps its enemy stunned with animation stopped each frame; when the effect ends it deals its
 * damage with the true flag and restores the enemy's previous state.
 */
using UnityEngine;

public class EffectFreeze : Effect {
    [SerializeField] private float m_damage;
    
	private void OnEnable() {
		base.OnEnable();
	}
	
	private void Update() {
		base.Update();
		
		if (m_enemy == null) {
			return;
		}
		
		m_enemy.AnimationController.StopAnimation();
		m_enemy.SetState(AIStatesContainer.GetInstance().StateStuned);
	}

	protected override void EffectEnd() {
		base.EffectEnd();
		
		m_enemy.ApplyDamage(m_damage, true);
		m_enemy.GoToPreviousState();
	}

	public float Damage {
		get { return m_damage; }
	}
}
