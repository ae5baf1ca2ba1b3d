/*
 * Fires pooled arrow projectiles toward the point where a touch or mouse ray hits the input plane.
 * Start attaches the equipped weapon's model under the weapon attachment and sets both the
 * player's and the weapon's shooting animation speed to the player's attack speed. Update ignores
 * input while the shooting animation plays, so attack speed sets the firing rate; open popups and
 * the disabled flag also block input. Each arrow takes its damage, effects and penetration from
 * Player, and the two arrows skill fires a second, offset arrow in the same frame.
 */
using UnityEngine;

// Class for the player to shoot arrows using touch/clicks
public class PlayerShooting : MonoBehaviour {
    [SerializeField]
    private Transform m_weaponAttachment; // Parent transform of weapon
    [SerializeField]
    private GameObject m_projectile;
    [SerializeField]
    private GameObject m_inputPlane; // Plane to detect input if shooting
    [SerializeField]
    private Player m_player;
    /// <summary>
    /// Instance of the equipped weapon's prefab, parented under the weapon attachment.
    /// </summary>
    private GameObject weaponObj;
    private WeaponDef weaponDef;
    private bool m_isShootingEnabled = true;
    
    void OnEnable() {
        
    }
    
    void OnDisable() {
        
    }
    
    void Start() {
        weaponDef = GameData.GetInstance().GetInventory().GetEquippedWeapon();
        // With no equipped weapon Start returns here, leaving weaponObj null and the animation
        // speeds unset.
        if ( weaponDef == null ) {
            return;
        }
        
        // Add weapon under player Spine bone
        weaponObj = Instantiate(weaponDef.Prefab) as GameObject;
        weaponObj.transform.parent = m_weaponAttachment;
        weaponObj.transform.localPosition = Vector3.zero;
        weaponObj.transform.localRotation = Quaternion.identity;
        weaponObj.transform.localScale = Vector3.one;
        
        // Set attack speeds over here
        float speed = m_player.AttackSpeed;
        
        // Animation speed follows attack speed, so a speed of 1.8 finishes the shot sooner and
        // lets the next one start earlier.
        animation[PlayerAnimations.ANIM_SHOOT].speed = speed;
        
        // Get weapon animation, make attack speed the same as player animation speed
        weaponObj.animation[PlayerAnimations.ANIM_WEAPON_SHOOT].speed = speed;
    }

    void Update() {
        // The shooting animation works as the cooldown: no input is read until it ends.
        if ( animation.IsPlaying( PlayerAnimations.ANIM_SHOOT ) ) {
            return;
        }
        
        // Check if UI is triggered, prioritize UI
        UIActions ui = UIActions.GetInstance();
        if ( ui.IsAnyPopUpActive() ) {
            return;
        }
        
        if ( m_isShootingEnabled ) {
            if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) {
                if ( Input.touchCount > 0 ) {
                    Touch touch = Input.touches[0];
                    // Only the first touch counts, and any phase except ended or canceled fires,
                    // so a held finger keeps shooting each time the animation ends.
                    if ( touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled ) {
                        Ray ray = Camera.main.ScreenPointToRay(touch.position);
                        shoot(ray);
                        
                        // Check if dual shot is applicable
                        if ( GameData.GetInstance().GetPlayerData().HasSkill( SkillSystem.ID_SKILL_TWO_ARROWS ) ) {
                            // The second shot runs in the same frame, and shoot itself does not
                            // check the animation, so both arrows leave together.
                            shoot(ray,true);
                        }
                    }
                }
            }
            else {
                // A fresh left click or a held Fire1 button fires.
                if ( Input.GetMouseButtonDown(0) || Input.GetButton("Fire1") ) {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    shoot(ray);
                    
                    GameData gameData = GameData.GetInstance();
                    GameDataPlayer player = gameData.GetPlayerData();
                    
                    // Check if dual shot is applicable
                    if ( player.HasSkill( SkillSystem.ID_SKILL_TWO_ARROWS ) ) {
                        shoot(ray,true);
                    }
                }
            }
        }
    }
    
    private void shoot(Ray ray, bool secondArrow = false) {
        RaycastHit hitInfo;
        // Only the first hit within 1000 units is used, and it must be the input plane, matched by
        // name, so pointing at any other collider fires nothing.
        if ( Physics.Raycast(ray, out hitInfo, 1000.0f ) ) {
            if ( hitInfo.collider.gameObject.name != m_inputPlane.name ) {
                return;
            }
            
            // Play shooting animation and play shoot sound
            animation.Play( PlayerAnimations.ANIM_SHOOT );
            weaponObj.animation.Play( PlayerAnimations.ANIM_WEAPON_SHOOT );

            Vector3 arrowOrigin = m_weaponAttachment.position;
            Vector3 arrowDir = new Vector3();
            float additionalOffset = 0.0f;
            if ( secondArrow ) {
                additionalOffset = -1.5f;
            }

            arrowDir.x = hitInfo.point.x;
            // Using the origin's height keeps the direction horizontal; the second arrow aims 1.5
            // units lower on z than the first.
            arrowDir.y = arrowOrigin.y;
            arrowDir.z = hitInfo.point.z + additionalOffset;

            arrowDir -= arrowOrigin;
            arrowDir.Normalize();
            
            // Spawn arrow projectile
            Transform spawnedArrow = PoolBoss.SpawnInPool(m_projectile.transform, arrowOrigin, new Quaternion() );
            
            MasterAudio.PlaySound("bow_release_arrow");
            
            // Facing origin plus the unit direction turns the arrow along the flattened aim.
            spawnedArrow.transform.LookAt( arrowOrigin + arrowDir );
            Projectile projScript = spawnedArrow.GetComponent<Projectile>();
            GameData gameData = GameData.GetInstance();
            GameDataPlayer player = gameData.GetPlayerData();
            
            if ( projScript != null ) {
                if ( secondArrow ) {
                    // Scaling by 100 percent leaves the second arrow's damage equal to its own
                    // fresh GetDamage roll.
                    float dmgRed = 100.0f;
                    float dmg = (dmgRed * m_player.GetDamage()) / 100.0f;
                    projScript.Damage = dmg;
                }
                else {
                    projScript.Damage = m_player.GetDamage();
                }
                
                projScript.OwnerTag = m_player.tag;
                
                // Single shot replaces the weapon, stun and pushback effects with its own effect
                // for this arrow.
                if ( m_player.IsSingleShot() ) {
                    // If we have single shot we will ignore posion effect of the weapon
                    SkillDef skillDef = gameData.GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SINGLE_SHOT);
                    projScript.AddEffect( skillDef.Effect.GetComponent<Effect>() );
                }
                else {
                    // Attach skills if player has any
                    // Attach weapon skills
                    if ( weaponDef.EffectPrefab != null) {
                        projScript.AddEffect( weaponDef.EffectPrefab.GetComponent<Effect>() );
                    }
                    
                    // Attach Stun skill
                    if( m_player.IsArrowStun() ) {
                        SkillDef skillDef = gameData.GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_STUNNING_ARROW);
                        projScript.AddEffect( skillDef.Effect.GetComponent<Effect>() );
                    }
                    
                    // Attach Pushback skill
                    if ( player.HasSkill( SkillSystem.ID_SKILL_REPEAL ) ) {
                        SkillDef skillDef = gameData.GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_REPEAL);
                        EffectPushBack script = skillDef.Effect.GetComponent<Effect>() as EffectPushBack;
                        // The force is written onto the effect component held by the skill asset,
                        // then that component is queued on the projectile.
                        script.Force = SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_REPEAL );
                        projScript.AddEffect( script );
                    }
                }
                
                // Penetration is rolled separately for each arrow.
                projScript.CanPenetrate = m_player.IsArrowPenetrate();
            }
        }
    }
    
    public void SetShootingEnabled( bool isEnabled ) {
        m_isShootingEnabled = isEnabled;
    }
}
