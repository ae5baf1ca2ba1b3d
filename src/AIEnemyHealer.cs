using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemy that heals hurt allies within its attack distance instead of attacking: each heal
/// restores its Damage in health (AIStateHeal). With nobody to heal it walks toward the castle
/// like the others and waits there.
/// </summary>
public class AIEnemyHealer : AIEnemy
{
	[SerializeField] private GameObject m_healingFX;

	private AIEnemy m_targetToHeal = null;

	// Use this for initialization
	void Start () {
		base.Start ();
	}

	void OnEnable() {
		base.OnEnable ();
		// The pool reuses instances, so a target from an earlier life is dropped.
		m_targetToHeal = null;
	}

	// Update is called once per frame
	void Update () {
		base.Update ();

		if(m_currentHealth <= 0) {
			return;
		}

		// A stunned healer loses its pending heal, like the other special enemies.
		if(m_currentState != null && m_currentState.GetState() == AIState.State.Stuned)
		{
			m_readyToAttack = false;
			return;
		}

		// A heal in progress keeps its target until AIStateHeal goes back to idle.
		if(m_currentState != null && m_currentState.GetState() == AIState.State.Healing) {
			return;
		}

		m_targetToHeal = FindTargetToHeal();

		if(m_targetToHeal != null && m_readyToAttack)
		{
			GoToAttackState();
			return;
		}

		if(m_target == null) {
			return;
		}

		// As AIEnemyRange does, range to the castle is checked with z flattened.
		Vector3 targetPos = m_target.transform.position;
		targetPos.z = transform.position.z;

		// castle is too far away, we keep moving to it
		if(Vector3.Distance(targetPos, transform.position) > m_attackDistance)
		{
			m_currentState = AIStatesContainer.GetInstance().StateMove;
		}
		// at the castle there is nothing to do but wait for someone to heal
		else
		{
			m_currentState = AIStatesContainer.GetInstance().StateIdle;
		}
	}

	/// <summary>
	/// The nearest living ally, other than itself, whose health is below its maximum and that
	/// is within the attack distance; null if there is none.
	/// </summary>
	private AIEnemy FindTargetToHeal()
	{
		Game game = Game.GetInstance();
		if(game == null) {
			return null;
		}

		List<GameObject> enemies = game.GetEnemies();
		if(enemies == null) {
			return null;
		}

		AIEnemy nearest = null;
		float minDist = m_attackDistance;
		for(int i = 0; i < enemies.Count; i++) {
			if(enemies[i] == null || !enemies[i].activeInHierarchy) {
				continue;
			}

			AIEnemy ally = enemies[i].GetComponent<AIEnemy>();
			if(ally == null || ally == this || ally.IsDead || ally.CurrentHealth <= 0 || ally.CurrentHealth >= ally.Health) {
				continue;
			}

			float dist = Vector3.Distance(ally.transform.position, transform.position);
			if(dist <= minDist) {
				minDist = dist;
				nearest = ally;
			}
		}

		return nearest;
	}

	/// <summary>
	/// Calls the base first, then replaces the state with the heal state.
	/// </summary>
	public override void GoToAttackState()
	{
		base.GoToAttackState();

		m_currentState = AIStatesContainer.GetInstance().StateHeal;
	}

	/// <summary>
	/// The heal-effect prefab, shown on the healed ally; may be null.
	/// </summary>
	public GameObject GetHealingFX()
	{
		return m_healingFX;
	}

	/// <summary>
	/// The ally being healed, or null.
	/// </summary>
	public AIEnemy TargetToHeal
	{
		get { return m_targetToHeal; }
	}
}
