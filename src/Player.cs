/*
 * Holds the player's health and mana pools and derives combat numbers from the player's skills,
 * the equipped weapon and a static health boost. Start computes max health, max mana, the mana
 * regeneration interval and attack speed once, fills both pools and turns shooting off, so
 * SetHealthBoost must run before Start to count. Update adds one regeneration tick each time the
 * accumulated frame time passes the interval while the game runs. The chance checks share one
 * pattern: an integer roll from 0 to 99 succeeds when it is below the summed percentage, so 0
 * never succeeds and 100 or more always does.
 */
using UnityEngine;
using com.ootii.Messages;

// Player script that manages player data in regards to health, mana, damage
public class Player : MonoBehaviour {
    /// <summary>
    /// Serves both as the exclusive upper bound of every percentage roll and as the 100 percent
    /// base of critical damage.
    /// </summary>
    public const int CRITICAL_DAMAGE = 100;
    
    public const int BASE_MANA = 25;
    public const float BASE_MANA_REGEN_TIME = 0.11f; // In seconds
    /// <summary>
    /// Subtracted from the regeneration interval once per player level; level 10 takes 0.002
    /// seconds off 0.11.
    /// </summary>
    public const float MANA_REGEN_INCREASE_PER_LEVEL = 0.0002f;
    
    public const float BASE_ATTACK_SPEED = 1.5f;
    public const float BASE_HEALTH = 50.0f;
    
    private float m_maxHealth = Player.BASE_HEALTH;
    private float m_currentHealth;
    
    private float m_maxMana = Player.BASE_MANA;
    private float m_currentMana;
    /// <summary>
    /// Mana added by each regeneration tick.
    /// </summary>
    private float m_manaRegenAmount = 0.03f;
    private float m_manaRegenTime = Player.BASE_MANA_REGEN_TIME;
    /// <summary>
    /// Frame time accumulated toward the next regeneration tick.
    /// </summary>
    private float m_manaRegenTimeState;
    
    private float m_attackSpeed = Player.BASE_ATTACK_SPEED;
    
    private PlayerShooting m_shootingScript;
    
    void Start() {
        GameData gameData = GameData.GetInstance();
        GameDataPlayer player = gameData.GetPlayerData();
        
        m_maxHealth = GetMaxHealth( BASE_HEALTH );
        m_maxMana = GetMaxMana( Player.BASE_MANA );
        
        m_currentHealth = m_maxHealth;
        m_currentMana = m_maxMana;
        
        m_manaRegenTime = GetManaRegenTime( BASE_MANA_REGEN_TIME );
        
        m_attackSpeed = GetAttackSpeed( BASE_ATTACK_SPEED );
        
        m_shootingScript = GetComponent<PlayerShooting>();
        // Shooting starts off; SetShootingEnabled(true) must be called before the player can fire.
        m_shootingScript.SetShootingEnabled( false );
        
        m_manaRegenTimeState = 0.0f;
    }
    
    void OnEnable() {
        // Paired with the removal in OnDisable so a disabled player stops receiving the exit
        // message.
        MessageDispatcher.AddListener( "OnGameExit", OnGameExit, true );
    }

    void OnDisable() {
        MessageDispatcher.RemoveListener( "OnGameExit", OnGameExit, true );
    }
    
    void Update() {
        // Ensure game is active
        Game game = Game.GetInstance();
        if ( game.IsGameRunning() ) {
            m_manaRegenTimeState += Time.deltaTime;
            // At most one tick runs per frame and leftover time is kept, so a 0.15 second frame
            // against a 0.11 interval regenerates once and carries 0.04 forward.
            if ( m_manaRegenTimeState >= m_manaRegenTime ) {
                RegenerateMana();
                m_manaRegenTimeState -= m_manaRegenTime;
            }
        }
    }
    
    public float CurrentHealth {
        get { return m_currentHealth; }
    }

    public float CurrentMana {
        get { return m_currentMana; }
    }
    
    public float MaxHealth {
        get { return m_maxHealth; }
    }
    
    public float MaxMana {
        get { return m_maxMana; }
    }
    
    public float ManaRegenAmount {
        get { return m_manaRegenAmount; }
    }

    public float ManaRegenTime {
        get { return m_manaRegenTime; }
    }
    
    public float AttackSpeed {
        get { return m_attackSpeed; }
    }
    
    private void OnGameExit( IMessage message ) {
        // Clears the static boost, which otherwise persists across Player instances and would
        // raise max health in the next game.
        s_healthBoost = 0.0f;
    }

    public void ApplyDamage( float damage ) {
        // A successful deflection roll voids the whole hit before any reduction is applied.
        if ( IsDamageDeflected() ) {
            return;
        }
        
        // Example: 30 damage with 20 percent reduction becomes 24; reductions above 100 percent
        // would go negative, so damage is floored at 0, as is health below.
        damage -= GetDamageReduction( damage );
        if ( damage < 0.0f ) {
            damage = 0.0f;
        }
        m_currentHealth -= damage;
        if ( m_currentHealth < 0.0f ) {
            m_currentHealth = 0.0f;
        }
    }
    
    public void SpendMana( float manaCost ) {
        // The cost is cut by the improved formula percentage, so 10 at 30 percent costs 7; nothing
        // checks that enough mana is held, mana just stops at 0.
        manaCost -= GetSpellManaCostReduction( manaCost );
        m_currentMana -= manaCost;
        if ( m_currentMana < 0.0f ) {
            m_currentMana = 0.0f;
        }
    }
    
    public void RegenerateMana() {
        if ( m_currentMana < m_maxMana ) {
            // Min lands exactly on m_maxMana, which the exact comparison in IsMaxMana relies on.
            m_currentMana = Mathf.Min( m_currentMana + m_manaRegenAmount, m_maxMana );
        }
    }
    
    public void RefillMana() {
        m_currentMana = m_maxMana;
    }
    
    public int GetManaRefillCost() {
        // Integer division counts whole multiples of BASE_MANA: 50 max mana gives 2, times 3 is 6,
        // and level 7 adds 3 (3.5 truncated) for 9.
        int cost = (((int)m_maxMana) / Player.BASE_MANA) * 3;
        cost += (int)( GameData.GetInstance().GetPlayerData().GetLevel() * 0.5f );
        return cost;
    }
    
    public void SetShootingEnabled( bool isEnabled ) {
        m_shootingScript.SetShootingEnabled( isEnabled );
    }
    
    public float GetDamage() {
        GameData gameData = GameData.GetInstance();
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        Inventory inventory = gameData.GetInventory();
        WeaponDef weapon = inventory.GetEquippedWeapon();
        
        float damage = Random.Range( weapon.MinimumDamage, weapon.MaximumDamage + 1 );
        if( player.HasSkill( (int)SkillSystem.ESkillID.BasicDamageUpgrade ) ) {
            // The upgrade is truncated to a whole number before it is added, and the critical
            // bonus below is computed on this sum.
            damage += (int)SkillSystem.GetSkillValue( (int)SkillSystem.ESkillID.BasicDamageUpgrade );
        }
        
        // Check if we have a critical damage
        if ( IsCriticalDamage() ) {
            // Each call rolls its own critical, so two arrows from one shot can deal different
            // damage.
            damage += GetCriticalDamage( damage );
        }
        
        return damage;
    }
    
    public float GetSpellDamage( float baseDamage ) {
        WeaponDef weapon = GameData.GetInstance().GetInventory().GetEquippedWeapon();
        float damageBoostPct = 0.0f;
        
        if ( weapon.HasEffect( BoostDef.EType.ExtraSpellDamage ) ) {
            damageBoostPct = weapon.GetEffectValue( BoostDef.EType.ExtraSpellDamage );
        }
        
        // A 25 percent boost on 40 base damage gives 50; with no such weapon effect the base is
        // returned unchanged.
        baseDamage += (baseDamage * damageBoostPct) / 100.0f;
        return baseDamage;
    }
    
    public bool IsArrowPenetrate() {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        
        // Check if we can penetrate the arrow
        if ( player.HasSkill( SkillSystem.ID_SKILL_PENETRATION ) ) {
            float pct = SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_PENETRATION );
            // The roll is 0 to 99, so a 10 percent value succeeds on 10 of 100 rolls.
            int dice = Random.Range( 0, Player.CRITICAL_DAMAGE );
            if ( dice < pct ) {
                return true;
            }
        }
        
        return false;
    }
    
    public bool IsSingleShot() {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        if ( player.HasSkill( SkillSystem.ID_SKILL_SINGLE_SHOT ) ) {
            float pct = SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_SINGLE_SHOT );
            int dice = Random.Range( 0, Player.CRITICAL_DAMAGE );
            if ( dice < pct ) {
                return true;
            }
        }
        
        return false;
    }
    
    public bool IsArrowStun() {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        if ( player.HasSkill( SkillSystem.ID_SKILL_STUNNING_ARROW ) ) {
            float pct = SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_STUNNING_ARROW );
            int dice = Random.Range( 0, Player.CRITICAL_DAMAGE );
            if ( dice < pct ) {
                return true;
            }
        }
        
        return false;
    }
    
    public static void SetHealthBoost( float healthBoost ) {
        // Stored statically and read only in GetMaxHealth, so it affects only Player instances
        // whose Start has not yet run.
        s_healthBoost = healthBoost;
    }
    
    private float GetMaxHealth( float baseHealth ) {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        if ( player == null ) {
            return baseHealth;
        }
        
        // Each of the five wall skills adds its own upgrade value independently, so owning all of
        // them stacks every bonus.
        if ( player.HasSkill( SkillSystem.ID_SKILL_WALL1 ) ) {
            baseHealth += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_WALL1 );
        }
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_WALL2 ) ) {
            baseHealth += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_WALL2 );
        }

        if ( player.HasSkill( SkillSystem.ID_SKILL_WALL3 ) ) {
            baseHealth += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_WALL3 );
        }
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_WALL4 ) ) {
            baseHealth += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_WALL4) ;
        }
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_WALL5 ) ) {
            baseHealth += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_WALL5 );
        }
        
        WeaponDef weapon = GameData.GetInstance().GetInventory().GetEquippedWeapon();
        if ( weapon.HasEffect( BoostDef.EType.ExtraHealth ) ) {
            // The weapon's health effect is truncated to an integer before being added.
            baseHealth += (int)weapon.GetEffectValue( BoostDef.EType.ExtraHealth );
        }
        
        baseHealth += s_healthBoost;
        
        return baseHealth;
    }
    
    private float GetMaxMana( float baseMana ) {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        if ( player == null ) {
            return 0;
        }
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_MANA ) ) {
            baseMana += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_MANA );
        }
        
        WeaponDef weapon = GameData.GetInstance().GetInventory().GetEquippedWeapon();
        if ( weapon.HasEffect( BoostDef.EType.ExtraMana ) ) {
            baseMana += (int)weapon.GetEffectValue( BoostDef.EType.ExtraMana );
        }
        
        return baseMana;
    }
    
    public bool IsMaxMana() {
        // Exact float equality works because RefillMana and RegenerateMana both assign m_maxMana
        // itself when mana reaches the cap.
        return m_currentMana == m_maxMana;
    }

    private float GetManaRegenTime( float baseTime ) {
        GameData gameData = GameData.GetInstance();
        if ( gameData == null ) {
            return baseTime;
        }
        
        GameDataPlayer player = gameData.GetPlayerData();
        if ( player == null ) {
            return baseTime;
        }
        
        float time = baseTime;
        // Level and the regeneration skill both shorten the interval, the skill as a percentage of
        // the unmodified base: 20 percent at level 10 gives 0.11 - 0.002 - 0.022 = 0.086 seconds.
        time -= (player.GetLevel() * Player.MANA_REGEN_INCREASE_PER_LEVEL);
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_MANA_REGENERATION ) ) {
            float pct = SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_MANA_REGENERATION );
            float rate = ( pct * baseTime ) / 100.0f;
            time -= rate;
        }
        
        return time;
    }
    
    private float GetSpellManaCostReduction( float baseManaCost ) {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        float pct = 0.0f;
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_IMPROVED_FORMULA) ) {
            pct += SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_IMPROVED_FORMULA );
        }
        
        float reduction = ( pct * baseManaCost ) / 100.0f;
        return reduction;
    }
    
    private float GetDamageReduction( float baseDamage ) {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        float pct = 0.0f;
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_DAMAGE_REDUCTION ) ) {
            pct += SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_DAMAGE_REDUCTION );
        }
        
        Inventory inventory = GameData.GetInstance().GetInventory();
        WeaponDef weapon = inventory.GetEquippedWeapon();
        if ( weapon.HasEffect( BoostDef.EType.ExtraDamageReduction ) ) {
            pct += weapon.GetEffectValue( BoostDef.EType.ExtraDamageReduction );
        }
        
        // Skill and weapon percentages are summed before being applied, so 15 plus 10 on 40 damage
        // removes 10.
        float reduction = ( pct * baseDamage ) / 100.0f;
        return reduction;
    }
    
    private bool IsDamageDeflected() {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        float pct = 0.0f;
        
        // Skill and weapon deflection chances add into one percentage for a single roll.
        if ( player.HasSkill( SkillSystem.ID_SKILL_DEFLECTION ) ) {
            pct += SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_DEFLECTION );
        }
        
        Inventory inventory = GameData.GetInstance().GetInventory();
        WeaponDef weapon = inventory.GetEquippedWeapon();
        if ( weapon.HasEffect( BoostDef.EType.ExtraDamageDeflection ) ) {
            pct += weapon.GetEffectValue( BoostDef.EType.ExtraDamageDeflection );
        }

        int dice = Random.Range( 0, Player.CRITICAL_DAMAGE );
        // 10 percent succeeds on exactly 10 of 100 rolls.
        if ( dice < pct ) {
            return true;
        }
        
        return false;
    }

    private bool IsCriticalDamage() {
        GameData gameData = GameData.GetInstance();
        GameDataPlayer player = gameData.GetPlayerData();
        float pct = 0.0f;
        if ( player.HasSkill( SkillSystem.ID_SKILL_CRITICAL_SHOT ) ) {
            pct += SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_CRITICAL_SHOT );
        }
        
        Inventory inventory = gameData.GetInventory();
        WeaponDef weapon = inventory.GetEquippedWeapon();
        if ( weapon.HasEffect( BoostDef.EType.ExtraCriticalChance ) ) {
            // The weapon's critical chance is truncated to an integer, while the skill value is
            // added as is.
            pct += (int)weapon.GetEffectValue( BoostDef.EType.ExtraCriticalChance );
        }
        
        int dice = Random.Range( 0, Player.CRITICAL_DAMAGE );
        if ( dice < pct ) {
            return true;
        }
        
        return false;
    }
    
    private float GetCriticalDamage( float damage ) {
        GameData gameData = GameData.GetInstance();
        GameDataPlayer player = gameData.GetPlayerData();
        // Starting at 100 makes the bonus equal the full damage, doubling it; a critical power
        // upgrade of 25 raises the bonus to 125 percent, so 20 damage becomes 45.
        float pct = Player.CRITICAL_DAMAGE;
        if ( player.HasSkill( SkillSystem.ID_SKILL_CRITICAL_POWER ) ) {
            pct += SkillSystem.GetSkillUpgradeValue( SkillSystem.ID_SKILL_CRITICAL_POWER );
        }
        
        Inventory inventory = GameData.GetInstance().GetInventory();
        WeaponDef weapon = inventory.GetEquippedWeapon();
        if ( weapon.HasEffect( BoostDef.EType.ExtraCriticalDamage ) ) {
            pct += weapon.GetEffectValue( BoostDef.EType.ExtraCriticalDamage );
        }
        
        float cmgDamage = (pct * damage ) / Player.CRITICAL_DAMAGE;
        return cmgDamage;
    }
    
    public float GetAttackSpeed( float baseSpeed ) {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        if ( player == null ) {
            return 0;
        }
        
        if ( player.HasSkill( SkillSystem.ID_SKILL_HASTE ) ) {
            float pct = SkillSystem.GetSkillValue( SkillSystem.ID_SKILL_HASTE );
            // Haste raises speed by a percentage, 1.5 at 20 percent becoming 1.8; PlayerShooting
            // applies this as the shooting animation speed.
            baseSpeed += ( pct * baseSpeed ) / 100.0f;
        }
        
        return baseSpeed;
    }
    
    /// <summary>
    /// Shared by all Player instances; set through SetHealthBoost and cleared by the exit message.
    /// </summary>
    private static float s_healthBoost = 0.0f;
}
