/*
 * Detonates once when a non-air enemy tagged as an enemy enters its trigger, damaging every
 * non-air enemy whose bounds overlap the impact effect's collider, then starts a timed despawn.
 * OnEnable restores the armed state, with model shown, effect hidden, despawn timer off and
 * collider on, so a pooled mine can be reused.
 */
using UnityEngine;
using System.Collections.Generic;

// Used for enemies
public class TrapMine : MonoBehaviour {
    [SerializeField]
    private float m_damage;
    [SerializeField]
    private ParticleSystem m_impactEffect;
    [SerializeField]
    private GameObject m_model;
    [SerializeField]
    private SGDespawnWithTime m_despawn;
    [SerializeField]
    private AudioClip m_impactSound;
    
    void OnEnable() {
        m_model.SetActive( true );
        m_impactEffect.gameObject.SetActive( false );
        m_despawn.enabled = false;
        gameObject.collider.enabled = true;
    }
    
    void OnDisable() {
        m_despawn.enabled = false;
    }
    
    public float Damage {
        get { return m_damage; }
        set { m_damage = value; }
    }
    
    void OnTriggerEnter( Collider collider ) {
        if ( collider.gameObject.tag == ThreeDefenders.TAG.ENEMY ) {
            AIEnemy enemy = collider.gameObject.GetComponent<AIEnemy>();
            if ( enemy != null && enemy.UnitType != AIEnemy.EUnitType.Air ) {
                // Turning the collider off first makes the mine detonate only once.
                gameObject.collider.enabled = false;
                
                m_model.SetActive( false ); // Hide model
                m_impactEffect.gameObject.SetActive( true ); // Play FX
                
                m_impactEffect.Stop( true );
                m_impactEffect.Play( true );
                
                // Starts the timer that removes the spent mine.
                m_despawn.enabled = true;
                
                MasterAudio.PlaySound(m_impactSound.name);
                
                // Damage ALL enemies inside the blast area
                GameObject obj = null;
                List<GameObject> enemies = Game.GetInstance().GetEnemies();
                for ( int i = 0; i < enemies.Count; ++i ) {
                    obj = enemies[i];
                    if ( obj == null ) {
                        continue;
                    }
                    
                    // The blast area is the impact effect's collider, so other enemies overlapping
                    // it are damaged too, and the triggering enemy only if it overlaps.
                    if ( m_impactEffect.collider.bounds.Intersects( obj.collider.bounds ) ) {
                        AIEnemy e = obj.GetComponent<AIEnemy>();
                        if ( e.UnitType != AIEnemy.EUnitType.Air ) {
                            e.ApplyDamage( m_damage, true );
                        }
                    }
                }
            }
        }
    }
}
