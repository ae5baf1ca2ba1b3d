/*
 * Holds its enemy in the stunned state with animation stopped each frame, then returns it to its
 * previous state when the effect ends.
 */
using UnityEngine;

public class EffectSpiderweb : Effect {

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
		
		m_enemy.GoToPreviousState();
	}
}
