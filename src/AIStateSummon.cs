/*
 * Summoning reuses the attack sequence. At its release point, it takes the summoner's unit from
 * the pool at SpawnPosition, turns it to face negative x, reports it to Game, and plays the
 * summoner's spawn effect.
 */
using UnityEngine;

public class AIStateSummon : AIStateAttack {

		public AIStateSummon()
		{
				m_state = AIState.State.Summoning;
		}
		
		public override void Update (AIEnemy enemy)
		{
				base.Update (enemy);
		}

		public override void ApplyAttackResult (AIEnemy enemy)
		{
				AIEnemySummoner summoner = enemy as AIEnemySummoner;

				Vector3 origin = summoner.SpawnPosition.position;
				Transform enemyTrans = PoolBoss.SpawnInPool(summoner.SummonUnit.transform, origin, new Quaternion());
				enemyTrans.transform.LookAt(enemyTrans.position + Vector3.left);

				Game.GetInstance ().OnEnemySummoned (enemyTrans.gameObject);

				summoner.PlaySpawnEffect ();

		}

}
