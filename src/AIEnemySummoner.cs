/*
 * Runs a summoning enemy each frame after the shared enemy update. It does nothing once health is
 * zero or below, drops attack readiness while stunned, and otherwise walks toward its target until
 * it is within attack distance. When in range and ready, it enters the shared summon state, which
 * reads SummonUnit and SpawnPosition and calls PlaySpawnEffect to produce the units.
 */
using UnityEngine;

public class AIEnemySummoner : AIEnemy
{
		[SerializeField] private GameObject m_summonUnit;
		[SerializeField] private int m_summonAmount;
		[SerializeField] private Transform m_spawnPosition;
		[SerializeField] private ParticleSystem m_spawnEffect;

		private int m_currentlySummoned = 0;

		// Use this for initialization
		void Start () {
				base.Start ();
		}
	
		void OnEnable() {
				base.OnEnable ();
				m_currentlySummoned = 0;
		}


		// Update is called once per frame
		void Update () {
				base.Update ();
				
				if(m_currentHealth <= 0) {
						return;
				}

				if(m_currentState != null && m_currentState.GetState() == AIState.State.Stuned)
				{
						m_readyToAttack = false;
						return;
				}

				// Copying this enemy's z onto the target position means the range check uses only
				// x and y.
				Vector3 targetPos = m_target.transform.position;
				targetPos.z = transform.position.z;
				
				// target is too far away, we keep moving to him
				if(Vector3.Distance(targetPos, transform.position) > m_attackDistance)
				{
						m_currentState = AIStatesContainer.GetInstance().StateMove;
				}
				// target is in range, we can attack
				else if(m_readyToAttack && m_currentState.GetState() != AIState.State.Summoning)
				{
						// The Summoning check stops a summon already in progress from being
						// restarted every frame.
						GoToAttackState();
				}
		}

		public override void GoToAttackState()
		{
				base.GoToAttackState();
				
				m_currentState = AIStatesContainer.GetInstance().StateSummon;
		}

		public void PlaySpawnEffect() {
				// The spawn effect is optional; with none assigned, this call does nothing.
				if (m_spawnEffect != null) {
						m_spawnEffect.Play (true);
				}
		}


	public GameObject SummonUnit
	{
			get { return m_summonUnit; }
	}

	public Transform SpawnPosition {
			get { return m_spawnPosition; }
	}

	public int SummonAmount {
			get { return m_summonAmount; }
	}



}
