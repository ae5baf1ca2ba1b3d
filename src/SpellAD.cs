/*
 * Defines a spell whose trigger area damages enemies only during a short window after the object
 * is enabled. Update counts elapsed time and closes the window. OnTriggerEnter damages each enemy
 * that enters while the window is open, attaches the optional effect to it and pushes bosses back.
 * OnEnable and OnDisable reset the timer, so a pooled instance gets a fresh window on every reuse.
 */
using ThreeDefenders;
using UnityEngine;


public class SpellAD : Spell
{
    private float m_damageTimeState;

    /// <summary>
    /// Length of the damage window in seconds. Enemies entering after it passes take no damage.
    /// </summary>
    private float m_damageTime = 0.1f;

    private bool m_applyDamage = true;

    private void OnEnable()
    {
        Reset();
    }

    private void OnDisable()
    {
        Reset();
    }

    private void Update()
    {
        if (m_applyDamage)
        {
            // The comparison is strict, so the window closes on the first frame after the
            // accumulated time exceeds 0.1 seconds. Once closed, it stays closed until the next
            // reset.
            if (m_damageTimeState > m_damageTime)
            {
                m_damageTimeState = 0.0f;
                m_applyDamage = false;
            }

            else
            {
                m_damageTimeState += Time.deltaTime;
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == TAG.ENEMY)
        {
            if (!m_applyDamage)
            {
                return;
            }

            // Expects any object tagged as an enemy to carry an AIEnemy component.
            var enemy = collider.GetComponent<AIEnemy>();
            enemy.ApplyDamage(m_damage, true);

            if (m_effect != null)
            {
                // The effect is spawned at the enemy's position and then parented to it, so it
                // follows the enemy; Effect needs the enemy reference.
                var effect = PoolBoss.SpawnInPool(m_effect.transform, enemy.gameObject.transform.position, Quaternion.identity).gameObject;
                effect.transform.parent = enemy.gameObject.transform;
                effect.transform.position = enemy.gameObject.transform.position;

                var effectScript = effect.GetComponent<Effect>();
                effectScript.Enemy = enemy;
            }

            if (enemy.IsBoss())
            {
                // Only bosses receive the push-back, with a fixed strength of 3.0.
                EffectPushBack.ApplyEffect(enemy, 3.0f);
            }
        }
    }

    private void Reset()
    {
        m_damageTimeState = 0.0f;
        m_applyDamage = true;
    }
}
