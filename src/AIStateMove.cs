/*
 * Switches to the move animation when needed, stopping whatever was playing first. The enemy then
 * slides along negative x at CurrentSpeed units per second; for example, speed 2 moves it 0.1
 * units in a 0.05 s frame.
 */
using UnityEngine;

public class AIStateMove : AIState
{

    public AIStateMove()
    {
        m_state = AIState.State.Moving;
    }

    public override void Update(AIEnemy enemy)
    {
        var anim = enemy.AnimationController;

        if(!anim.IsMoving())
        {
            anim.GetAnimation().Stop();
            anim.PlayMove();
        }

				Vector3 enemyPos = enemy.transform.position;
				enemyPos.x += Time.deltaTime * enemy.CurrentSpeed * Vector3.left.x;
				enemy.transform.position = enemyPos;
    }
    
}
