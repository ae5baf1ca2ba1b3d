/*
 * On the first update, plays the death animation and marks the enemy dead. After the animation
 * ends, the body sinks 0.9 units per second until y reaches -1.2; from y = 0 that takes about 1.33
 * s. Then OnDeath runs and the enemy is returned to the pool.
 */
using UnityEngine;

public class AIStateDie : AIState
{
		private const float SINK_POSITION = -1.2f;
		private const float SINKING_SPEED = 0.9f;

    public AIStateDie()
    {
        m_state = AIState.State.Dying;
    }

    public override void Update(AIEnemy enemy)
    {
        var anim = enemy.AnimationController;

        if(!enemy.IsDead)
        {
            anim.PlayDie();
            enemy.IsDead = true;
        }
        else if(!anim.IsDying())
        {
						Vector3 pos = enemy.transform.position;

						if(pos.y > SINK_POSITION) {
								pos.y -= Time.deltaTime*SINKING_SPEED;
								enemy.transform.position = pos;
						}
						else {
            enemy.OnDeath();
            PoolBoss.Despawn(enemy.transform);
						}
        }
    }
}
