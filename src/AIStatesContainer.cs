/*
 * Holds one shared instance of each AI state, handed out through properties, and enemies store
 * references to these objects. That is why the state classes keep no per-enemy data: progress such
 * as AttackState and IsDead lives on the AIEnemy. GetInstance casts the singleton base's mInstance
 * to this type.
 */
using UnityEngine;

public class AIStatesContainer : Singleton<AIStatesContainer>
{
	/// <summary>
	/// These are created with the container, so all enemies that enter a state share the same
	/// object.
	/// </summary>
	private AIStateIdle m_idle = new AIStateIdle();
	private AIStateMove m_move = new AIStateMove();
	private AIStateDie m_die = new AIStateDie();
	private AIStateAttackMelee	m_attackMelee = new AIStateAttackMelee();
	private AIStateAttackRange m_attackRange = new AIStateAttackRange();
	private AIStateHeal m_heal = new AIStateHeal();
	private AIStateStuned m_stuned = new AIStateStuned();
	private AIStateSummon m_summon = new AIStateSummon();
	
	public AIStateIdle StateIdle
	{
			get { return m_idle; }
	}
	
	public AIStateMove StateMove
	{
			get { return m_move; }
	}
	
	public AIStateDie StateDie
	{
			get { return m_die; }
	}

	public AIStateStuned StateStuned
	{
			get { return m_stuned; }
	}

	public AIStateAttackMelee StateAttackMelee
	{
			get { return m_attackMelee; }
	}

	public AIStateAttackRange StateAttackRange
	{
			get { return m_attackRange; }
	}

	public AIStateHeal StateHeal
	{
			get { return m_heal; }
	}

	public AIStateSummon StateSummon
	{
			get { return m_summon; }
	}

	public static AIStatesContainer GetInstance() {
			return (AIStatesContainer)mInstance;
	}
}
