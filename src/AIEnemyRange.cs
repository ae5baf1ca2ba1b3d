using UnityEngine;

public class AIEnemyRange : AIEnemy
{
		[SerializeField] private GameObject m_projectile;
		[SerializeField] private GameObject m_projectileOrigin;

		// Use this for initialization
		void Start () {
				base.Start ();
		}
	
		void OnEnable() {
				base.OnEnable ();
		}

		// Update is called once per frame
		void Update () {
				base.Update ();

				if(m_currentHealth <= 0) {
						return;
				}
		
				// A stunned ranged enemy loses its pending attack, so it must become ready again
				// before it can fire after the stun.
				if(m_currentState != null && m_currentState.GetState() == AIState.State.Stuned)
				{
						m_readyToAttack = false;
						return;
				}

				// The z is flattened to the enemy's own depth, so range is checked only in the x/y
				// plane.
				Vector3 targetPos = m_target.transform.position;
				targetPos.z = transform.position.z;

				// target is too far away, we keep moving to him
				if(Vector3.Distance(targetPos, transform.position) > m_attackDistance)
				{
						m_currentState = AIStatesContainer.GetInstance().StateMove;
				}
				// target is in range, we can attack
				else
				{
						// Out of attack cooldown and in range, it fires; otherwise it idles, but
						// an attack already playing is left to finish.
						if(m_readyToAttack)
						{
								GoToAttackState();
						}
						else if(m_currentState.GetState() != AIState.State.Attacking)
						{
								m_currentState = AIStatesContainer.GetInstance().StateIdle;
						}
				}


		}

    /// <summary>
    /// Calls the base first, then swaps in the ranged attack state, so this state replaces whatever
    /// the base sets.
    /// </summary>
    public override void GoToAttackState()
    {
        base.GoToAttackState();

				m_currentState = AIStatesContainer.GetInstance().StateAttackRange;
    }

    public GameObject ProjectilePrefab
    {
        get { return m_projectile; }
    }

		public GameObject ProjectileOrigin {
				get { return m_projectileOrigin; }
		}

}
