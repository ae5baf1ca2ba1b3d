/*
 * Trigger zone that burns each enemy entering it. It spawns a pooled burn effect, parents it to
 * the enemy, and sets up that effect's EffectPoison component with damage, tick interval and a
 * speed reduction.
 */
using UnityEngine;

public class LavaDyke : MonoBehaviour 
{

	[SerializeField] private float m_speedReductionPct;
	[SerializeField] private float m_damage;
	[SerializeField] private float m_damageTime = 1.0f;

	private float m_currentTime = 0.0f;

	public float SpeedReductionPct
	{
		get { return m_speedReductionPct; }
		set { m_speedReductionPct = value; }
	}

	public float Damage
	{
		get { return m_damage; }
		set { m_damage = value; }
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		AIEnemy enemy = collider.GetComponent<AIEnemy>();
		
		if (enemy != null)
		{
			GameObject effect = (GameObject)Resources.Load("Effects/LavaDykeBurnEffect");
			GameObject go = PoolBoss.SpawnInPool(effect.transform, enemy.gameObject.transform.position).gameObject;
			go.transform.parent = enemy.gameObject.transform;
			
			EffectPoison poison	= go.GetComponent<EffectPoison>();
			poison.Enemy = enemy;

			// Converts the percentage into an absolute speed amount; e.g. 30 percent on an enemy
			// with speed 4 gives 30 * 4 / 100 = 1.2.
			float computedSpeedReduction = m_speedReductionPct * enemy.Speed / 100;
			poison.SpeedReduction = computedSpeedReduction;
			poison.Damage = m_damage;
			poison.Interval = m_damageTime;
			// Zero duration together with Infinite marks the effect as untimed, and OnTriggerExit
			// leaves the effect in place.
			poison.Duration = 0;
			poison.Infinite = true;
		} 
	}

	private void OnTriggerExit(Collider collider)
	{
	}
}
