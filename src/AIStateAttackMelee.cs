using UnityEngine;

/// <summary>
/// Melee attack: when the wind-up ends, the enemy's Damage is dealt to the castle.
/// </summary>
public class AIStateAttackMelee : AIStateAttack
{
	public AIStateAttackMelee()
	{
		m_state = AIState.State.Attacking;
	}

	/// <summary>
	/// Damages the game's castle, or the object tagged Castle when no game is running.
	/// </summary>
	public override void ApplyAttackResult(AIEnemy enemy)
	{
		Castle castle = null;
		Game game = Game.GetInstance();
		if(game != null) {
			castle = game.GetCastle();
		}

		if(castle == null) {
			GameObject castleObject = GameObject.FindWithTag(ThreeDefenders.TAG.CASTLE);
			if(castleObject != null) {
				castle = castleObject.GetComponent<Castle>();
			}
		}

		if(castle != null) {
			castle.ApplyDamage(enemy);
		}
	}
}
