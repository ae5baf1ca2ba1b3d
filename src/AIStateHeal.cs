/*
 * Healing reuses the attack sequence, but the "hit" applies the healer's damage as a negative
 * amount to TargetToHeal. It also makes sure a healing effect is attached to the target. If the
 * target is gone or its health is zero or below, the healer drops straight back to idle.
 */
using UnityEngine;

public class AIStateHeal : AIStateAttack
{
		
		public AIStateHeal()
		{
				m_state = AIState.State.Healing;
		}
		
		public override void Update (AIEnemy enemy)
		{
				base.Update (enemy);

				AIEnemyHealer healer = (AIEnemyHealer) enemy;
				AIEnemy target = healer.TargetToHeal;
				// This check runs after the base update has advanced the sequence, so an aborted
				// heal also resets AttackState to IDLE. Without that reset, the next heal would
				// resume mid-sequence.
				if(target != null) {
						if(healer.TargetToHeal.CurrentHealth <= 0) {
								enemy.SetState(AIStatesContainer.GetInstance().StateIdle);
								enemy.AttackState = AIEnemy.ATTACK_STATE.IDLE;
						}
				}
				else {  // Target to heal not here anymore, don't wait for heal animation go to idle
						enemy.SetState(AIStatesContainer.GetInstance().StateIdle);
						enemy.AttackState = AIEnemy.ATTACK_STATE.IDLE;
				}
		}

		public override void ApplyAttackResult (AIEnemy enemy)
		{
				AIEnemyHealer healer = (AIEnemyHealer) enemy;
				AIEnemy target = healer.TargetToHeal;
				if (target != null && !target.IsDead) {
						// The damage is negated so that ApplyDamage raises health instead of
						// lowering it.
						target.ApplyDamage (-healer.Damage, true);

						GameObject healFX = healer.GetHealingFX ();
						if (healFX != null) {
								bool spawn = true;
								for (int i = 0; i < target.transform.childCount; i++) {
										var child = target.transform.GetChild (i);
										// Pooled copies keep the prefab's name inside their own.
										// An existing child with that name is reused and
										// reactivated, so repeated heals do not stack duplicate
										// effects.
										if (child.name.Contains (healFX.name)) {
												if (!child.gameObject.activeInHierarchy) {
														child.gameObject.SetActive (true);
												}
												spawn = false;
												break;
										}
								}

								// With no matching child, a copy comes from the pool and is
								// parented to the target, so it follows the target.
								if (spawn) {
										Transform parEffect = PoolBoss.SpawnInPool (healFX.transform, target.transform.position, new Quaternion ());
										parEffect.parent = target.transform;
										parEffect.gameObject.SetActive (true);
								}
						}
				}
		}
    
}
