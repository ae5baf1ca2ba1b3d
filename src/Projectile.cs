using UnityEngine;
using System.Collections.Generic;

public class Projectile : SGSProjectile {
    [SerializeField]
    private float m_damage;
    [SerializeField]
    private string m_ownerTag;
    private AIEnemy m_hitEnemy;
    private bool m_canPenetrate;
    /// <summary>
    /// Pushing and popping makes effects apply in reverse order of addition.
    /// </summary>
    private Stack<Effect> m_effects = new Stack<Effect>();
    
    void OnEnable() {
        m_damage = 0.0f;
        m_hitEnemy = null;
        m_ownerTag = null;
        m_canPenetrate = false;
        m_effects.Clear();
    }
    
    void Update() {
        // Check if we're out of bounds
        base.Update();
        // A projectile that leaves the screen is returned to the pool, whether visibility comes
        // from its own renderer or from a child's.
        if ( renderer != null && !renderer.isVisible ) {
            PoolBoss.Despawn( transform );
            return;
        }
        
        if ( transform.GetComponentInChildren<Renderer>() != null && !transform.GetComponentInChildren<Renderer>().isVisible ) {
            PoolBoss.Despawn( transform );
            return;
        }
        
        // OwnerTag must be set after spawning, because OnEnable clears it to null and Equals would
        // then throw.
        if ( m_ownerTag.Equals( ThreeDefenders.TAG.PLAYER ) ) {
            // AI Check if we hit <Enemy>
            GameData gameData = GameData.GetInstance();
            List<GameObject> enemies = Game.GetInstance().GetEnemies();
            // Hit testing is done in screen space against each enemy's 2D bounds, not with
            // physics.
            Vector3 projPos = Camera.main.WorldToScreenPoint(transform.position);
            for ( int i = 0; i < enemies.Count; ++i ) {
                GameObject enemyObject = enemies[i];
                if ( enemyObject == null || !enemyObject.collider.enabled ) {
                    continue;
                }
                
                AIEnemy enemy = enemyObject.GetComponent<AIEnemy>();
                if ( enemy == null || enemy.Bounds2D == null ) {
                    continue;
                }

                if ( enemy.Bounds2D.Contains(projPos) ) {
                    if ( m_hitEnemy == null ) {
                        // Store as first object pierced, this is used for extended penetration, where projectile
                        // will start to lose penetration every time it hits a new enemy.
                        m_hitEnemy = enemy;
                    }
                    else if ( m_hitEnemy == enemy ) {
                        // If we've already hit this enemy, skip it. This is a failsafe to ensure the same enemy
                        // is not hit twice.
                        continue;
                    }
                    else {
                        // If we hit a DIFFERENT enemy, the projectile can no longer penetrate.
                        m_canPenetrate = false;
                    }
                    
                    // Apply damage with is based on weapon stats
                    GameDataPlayer player = gameData.GetPlayerData();
                    enemy.ApplyDamage( m_damage, true );
                    
                    // Check if enemy is dead
                    if ( !enemy.IsDead && enemy.CurrentHealth > 0.0f && m_effects != null && m_effects.Count > 0 ) {
                        // Apply bad effects here
                        while( m_effects.Count > 0 ) {
                            Effect effect = m_effects.Pop();
                            if ( effect is EffectPushBack && enemy.IsBoss() ) {
                                continue;
                            }
                            GameObject effectObject = PoolBoss.SpawnInPool( effect.transform, enemy.gameObject.transform.position, Quaternion.identity ).gameObject;
                            Effect effectScript = effectObject.GetComponent<Effect>();
                            effectScript.Enemy = enemy;
                        }
                    }
                    
                    // A penetrating arrow keeps moving after its first hit, but a second,
                    // different enemy turns penetration off, so it despawns there.
                    if ( !m_canPenetrate ) {
                        PoolBoss.Despawn( transform );
                    }
                    // At most one enemy is hit per frame.
                    break;
                }
            }
        }
        else if ( m_ownerTag.Equals( ThreeDefenders.TAG.ENEMY ) ) {
            // Enemy Collision - Check if we hit <Player>
            GameObject castle = Game.GetInstance().GetCastle().gameObject;
            // Enemy projectiles check against the castle's collider, and the player takes the
            // damage.
            if ( collider.bounds.Intersects(castle.collider.bounds) ) {
                Game.GetInstance().GetPlayer().ApplyDamage( m_damage );
                PoolBoss.Despawn( transform );
            }
        }
    }
    
    public float Damage {
        get { return m_damage; }
        set { m_damage = value; }
    }
    
    public string OwnerTag {
        get { return m_ownerTag; }
        set { m_ownerTag = value; }
    }
    
    public void AddEffect( Effect effect ) {
        m_effects.Push( effect );
    }

    public AIEnemy HitEnemy
    {
        get { return m_hitEnemy;}
        set { m_hitEnemy = value;}
    }
    
    public bool CanPenetrate {
        get { return m_canPenetrate; }
        set { m_canPenetrate = value; }
    }
}
