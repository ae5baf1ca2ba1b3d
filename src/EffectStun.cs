/*
 * Each frame stops its enemy's animation and forces the stunned state; when the effect ends the
 * enemy goes back to its previous state.
 */
using UnityEngine;

public class EffectStun : Effect {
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
