/*
 * Does nothing except move the enemy to the die state once its health reaches zero or below.
 */
using UnityEngine;

public class AIStateStuned : AIState
{
		
		public AIStateStuned()
		{
				m_state = AIState.State.Stuned;
		}

		public override void Update(AIEnemy enemy)
		{
				if(enemy.CurrentHealth <= 0f) {
						enemy.SetState(AIStatesContainer.GetInstance().StateDie);
				}
		}
}
