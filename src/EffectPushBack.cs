/*
 * Pushes its enemy backward by Force over 0.2 seconds on its first frame and despawns at once;
 * ApplyEffect can also be called directly.
 */
using UnityEngine;

public class EffectPushBack : Effect {
    [SerializeField] private float m_force;
    
	public float Force {
		get { return m_force; }
		set { m_force = value; }
	}
	
	private void Update() {
		ApplyEffect(m_enemy, m_force);
		PoolBoss.Despawn(transform);
	}

	public static void ApplyEffect(AIEnemy enemy, float force) {
		Vector3 newPosition = enemy.transform.position;
		newPosition -= enemy.transform.forward * force;
		TweenPosition.Begin(enemy.gameObject, 0.2f, newPosition);
	}
}
