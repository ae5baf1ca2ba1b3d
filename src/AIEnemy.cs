/*
 * Holds one enemy's stats and runtime state and steps a shared state object each frame, passing
 * itself in so states can read and change its fields. OnEnable resets health, speed, state and
 * flags so a re-enabled instance starts fresh, while Start builds the 2D bounds, computes rewards
 * and finds the castle by tag. An attack timer raises a ready flag that GoToAttackState clears,
 * and ApplyDamage moves the unit into the dying state, after which SetState and GoToPreviousState
 * refuse changes. Once flagged dead and off-screen, it reports its death and is despawned through
 * the pool.
 */
using UnityEngine;

[RequireComponent(typeof(AIAnimationController))]
public class AIEnemy : MonoBehaviour
{
	public enum EUnitType
	{
		Ground,
		Air
	}

	public enum ATTACK_STATE
	{
		IDLE,
		ATTACK_IN,
	  	ATTACK_OUT
	}
	
	//Datas
	[SerializeField]
	protected EUnitType m_unitType;
	[SerializeField]
	protected float m_health = 1.0f;
	[SerializeField]
	protected float m_damage = 1.0f;
	[SerializeField]
	protected float m_speed = 1.0f;
	[SerializeField]
	protected float m_attackRate = 1.0f;
	[SerializeField]
	protected float m_attackDistance = 1.0f;
	[SerializeField]
	protected bool m_isBoss = false;
	[SerializeField]
	protected string m_hitSound;
	[SerializeField]
	protected GameObject m_shadow;

	public bool m_debug = false;

	//Runtime variables
	protected AIAnimationController m_animationController;
	protected AIState m_currentState;
	protected AIState m_previousState;
	protected ATTACK_STATE m_attackState;
	protected Bounds2DBox m_bounds2D;

	protected float m_waitTime;
	protected float m_currentHealth;
	protected float m_currentSpeed;
	protected bool m_isDead;
	protected bool m_displayHealthbar;
	protected bool m_readyToAttack;
	protected int m_softCurrencyReward;
	protected int m_expReward;
	protected GameObject m_target = null;
	
	//Methods
	protected void Start()
	{
		m_animationController = GetComponent<AIAnimationController>();
				
		if (collider != null && m_bounds2D == null)
		{
			m_bounds2D = new Bounds2DBox((BoxCollider)collider);
		}

		CalculateReward();
		m_target = GameObject.FindGameObjectWithTag(ThreeDefenders.TAG.CASTLE);
	}

	private void CalculateReward()
	{
		// Example: health 10, speed 2, damage 1 give (10 + 6 + 8) / 10 = 2.4, so 2 experience and
		// 19 currency after truncation; the floor of 1 guarantees at least 1 and 8.
		float rate = (m_health + m_speed * 3.0f + m_damage * 8.0f) / 10.0f;

		if (rate < 1.0f)
			rate = 1.0f;

		m_expReward = (int)rate;
		m_softCurrencyReward = (int)(rate * 8.0f);
	}

	protected void OnEnable()
	{
		m_currentState = AIStatesContainer.GetInstance().StateMove;
		m_previousState = m_currentState;
		m_attackState = ATTACK_STATE.IDLE;
		m_waitTime = 0.0f;
		m_currentHealth = m_health;
		m_currentSpeed = m_speed;
		collider.enabled = true;
		m_isDead = false;
		m_displayHealthbar = false;
		m_readyToAttack = false;
		enabled = true;

		if (m_shadow != null)
		{
			m_shadow.SetActive(true);
		}
	}
	
	void OnBecameInvisible() 
	{
		if (m_isDead)
		{
			OnDeath();
			PoolBoss.Despawn(transform);
		}
	}
	
	protected void Update()
	{
		if (m_currentState != null)
		{
			m_currentState.Update(this);

			// Stunned or dying units neither track bounds nor advance the attack timer, and lose
			// any pending attack.
			if (m_currentState.GetState() == AIState.State.Stuned || m_currentState.GetState() == AIState.State.Dying)
			{
				m_readyToAttack = false;
				return;
			}

			if (m_currentState.GetState() == AIState.State.Moving && m_bounds2D != null)
			{
				m_bounds2D.Position((BoxCollider)collider);
			}
		}

		// Leftover time is kept by subtracting the rate rather than zeroing, so with rate 1 and
		// wait 1.02 the next cycle starts at 0.02.
		if (!m_readyToAttack && m_currentHealth > 0.0f)
		{
			if (m_waitTime >= m_attackRate)
			{
				m_readyToAttack = true;
				m_waitTime -= m_attackRate;
			}
			else
			{
				m_waitTime += Time.deltaTime;
			}
		}
	}

	public void OnDeath()
	{
		Game gameInstance = Game.GetInstance();
		
		if (gameInstance != null)
		{
			gameInstance.OnEnemyDied(this);
		}
		
		if (m_shadow != null)
		{
			m_shadow.SetActive(false);
		}
	}

	public virtual void GoToAttackState()
	{ 
		m_readyToAttack = false;
	}
		
	public void GoToPreviousState()
	{
		if (m_currentState.GetState() == AIState.State.Dying)
			return;

		m_currentState = m_previousState;
	}
	
	/// <summary>
	/// Negative damage heals, and the clamp below caps health at its maximum; damage taken while
	/// dying is ignored entirely.
	/// </summary>
	public void ApplyDamage(float damage, bool playDamageSound = true)
	{		
		if (m_currentState.GetState() == AIState.State.Dying)
			return;
		
		m_currentHealth -= damage;
		
		if (playDamageSound)
		{
			MasterAudio.PlaySound(m_hitSound);
		}
		
		if (m_currentHealth <= 0.0f)
		{
			DespawnAllEffects();
			
			m_currentHealth = 0.0f;
			// With the collider disabled, further hits and raycasts no longer find this unit.
			collider.enabled = false;
			SetState(AIStatesContainer.GetInstance().StateDie);
			m_displayHealthbar = false;
			m_readyToAttack = false;
			HideShadow();
		}
		else
		{
			m_displayHealthbar = true;
		}
		
		if (m_currentHealth > m_health)
		{
			m_currentHealth = m_health;
		}
	}
		
	public void SetState(AIState state)
	{
		// The previous state is saved only here, for GoToPreviousState; once dying, no state
		// change is accepted.
		if (state == m_currentState || m_currentState.GetState() == AIState.State.Dying)
			return;
				
		m_previousState = m_currentState;
		m_currentState = state;
	}

	public void ReduceSpeed(float reduction)
	{
		m_currentSpeed -= reduction;
		
		if (m_currentSpeed < 0.0f)
		{
			m_currentSpeed = 0.0f;		
			// Sets the state directly, so the previous state is not updated.
			m_currentState = AIStatesContainer.GetInstance().StateIdle;
		}
	}
	
	public void HideShadow()
	{
		if (m_shadow != null)
		{
			m_shadow.SetActive(false);
		}
	}
	
	public void DespawnAllEffects()
	{
		// Only children tagged Effect are deactivated and returned to the pool; other children
		// stay.
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);

			if (child != null && child.tag == "Effect")
			{
				child.gameObject.SetActive(false);
				PoolBoss.Despawn(child);
			}	
		}
	}
	
	public bool IsBoss()
	{
		return m_isBoss;
	}
	
	
	public EUnitType UnitType { get { return m_unitType; } }
	public AIState CurrentState { get { return m_currentState; } }
	public float WaitTime { get { return m_waitTime; } set { m_waitTime = value; } }
	public float AttackRate { get { return m_attackRate; } }
	public float Damage { get { return m_damage; } }
	public float Speed { get { return m_speed; } }
	public float CurrentSpeed { get { return m_currentSpeed; } set { m_currentSpeed = value; } }
	/// <summary>
	/// Rewards are at least 1 and 8 once calculated, so zero means Start has not run yet and
	/// triggers the calculation here.
	/// </summary>
	public int SoftCurrencyReward 
	{ 
		get
		{ 
			if(m_softCurrencyReward == 0) 
			{
				CalculateReward();
			}

			return m_softCurrencyReward; 
		}
	}
	public int ExpReward 
	{ 
		get
		{ 
			if(m_expReward == 0) 
			{
				CalculateReward();
			}

			return m_expReward; 
		}
	}
	public float Health { get { return m_health; } }
	public bool IsDead { get { return m_isDead; } set { m_isDead = value; } }
	public float CurrentHealth { get { return m_currentHealth; } }
	public bool DisplayHealthBar { get { return m_displayHealthbar; } set { m_displayHealthbar = value; } }
	public Bounds2DBox Bounds2D { get { return m_bounds2D; } }
	public AIAnimationController AnimationController { get { return m_animationController; } }
	public ATTACK_STATE AttackState { get { return m_attackState; } set { m_attackState = value; } }
}
