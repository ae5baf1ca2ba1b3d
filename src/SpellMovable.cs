/*
 * Flies a spell straight ahead at m_speed and, on entering an enemy-tagged trigger, damages that
 * enemy and attaches a pooled effect to it.
 */
using ThreeDefenders;
using UnityEngine;


public class SpellMovable : Spell
{
    [SerializeField] private Vector3 m_direction;

    [SerializeField] protected float m_speed = 3;

    private bool m_directionInitialised = false;

    private void OnEnable()
    {
        // Update moves along this facing, so m_direction set here fixes the path.
        transform.LookAt(transform.position + m_direction);
    }

    private void Update()
    {
        // Reset every frame, so the speed stays m_speed whatever the physics did.
        rigidbody.velocity = transform.TransformDirection(Vector3.forward * m_speed);
        transform.LookAt(transform.position + rigidbody.velocity);
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == TAG.ENEMY)
        {
            var enemy = collider.GetComponent<AIEnemy>();
            enemy.ApplyDamage(m_damage, true);

            if (m_effect != null)
            {
                var effect = PoolBoss.SpawnInPool(m_effect.transform, enemy.gameObject.transform.position, Quaternion.identity).gameObject;
                // Parenting makes the effect follow the moving enemy.
                effect.transform.parent = enemy.gameObject.transform;

                var effectScript = effect.GetComponent<Effect>();
                effectScript.Enemy = enemy;
            }
        }
    }
}
