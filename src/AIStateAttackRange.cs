/*
 * At the attack's release point, takes the enemy's projectile from the pool at the origin object,
 * turns it to face negative x, and gives it the enemy's damage and tag.
 */
using UnityEngine;

public class AIStateAttackRange : AIStateAttack
{

		public AIStateAttackRange()
		{
				m_state = AIState.State.Attacking;
		}

		public override void Update (AIEnemy enemy)
		{
				base.Update (enemy);
		}

		public override void ApplyAttackResult (AIEnemy enemy)
		{
				// The cast requires the enemy to be an AIEnemyRange; any other enemy throws
				// InvalidCastException.
				AIEnemyRange range = (AIEnemyRange)enemy;
				
				Vector3 origin = range.ProjectileOrigin.transform.position;
				Transform projectileTransform = PoolBoss.SpawnInPool(range.ProjectilePrefab.transform, origin, new Quaternion());
				projectileTransform.transform.LookAt(origin + Vector3.left);

				Projectile projectile = projectileTransform.GetComponent<Projectile>();
				if(projectile != null) {
						projectile.Damage = enemy.Damage;
						projectile.OwnerTag = enemy.tag;
				}
		}
	
}
