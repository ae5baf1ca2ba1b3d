/// <summary>
/// Runs the shared attack sequence, tracked by the enemy's AttackState. From IDLE it plays the
/// wind-up animation. When that ends, it plays the follow-through and calls ApplyAttackResult. When
/// the follow-through ends, it puts the enemy back in the idle state. Subclasses supply the
/// attack's effect by overriding ApplyAttackResult.
/// </summary>
public abstract class AIStateAttack : AIState
{
    public override void Update(AIEnemy enemy)
    {
        var anim = enemy.AnimationController;

				if(enemy.AttackState == AIEnemy.ATTACK_STATE.IDLE) {
						anim.PlayAttackIn();
						enemy.AttackState = AIEnemy.ATTACK_STATE.ATTACK_IN;
				}
			
			// These are separate ifs, not else-ifs, so a stage can hand over to the next check
			// within the same call.
			if(enemy.AttackState == AIEnemy.ATTACK_STATE.ATTACK_IN) {
      if(!anim.IsAttackingIn())
      {
          anim.PlayAttackOut();
									enemy.AttackState = AIEnemy.ATTACK_STATE.ATTACK_OUT;

									ApplyAttackResult(enemy);
      }
			}

		if(enemy.AttackState == AIEnemy.ATTACK_STATE.ATTACK_OUT) {
      if(!anim.IsAttackingOut())
      {
          enemy.SetState(AIStatesContainer.GetInstance().StateIdle);
									enemy.AttackState = AIEnemy.ATTACK_STATE.IDLE;
      }
		}
    }
		
		public virtual void ApplyAttackResult(AIEnemy enemy) {

				
		}


	
}
