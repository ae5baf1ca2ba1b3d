/*
 * Holds the player's progression: name, level, experience carried within the current level, both
 * currencies, and a map from skill ID to skill level, with GameDataSavePlayer as the flat record
 * Load reads. Weapons are not stored here. Load pushes the saved weapon IDs into the shared
 * Inventory from GameData and equips the saved weapon, and GetAllWeaponIDs and GetEquippedWeaponID
 * read them back from there. Reward multipliers combine owned skill values with the premium-key
 * boosts on GameData as percentage points added to a base of 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataSavePlayer
{
    public string PlayerName;
    public int Level;
    public int Experience;

    // The players soft currency.
    public int SoftCurrency;

    // The players hard currency.
    public int HardCurrency;

    // Skill ID
    public Dictionary<int, int> SkillLevels;

    // All weapon IDs the player owns.
    public List<int> WeaponIDs;

    // The ID of the player's equipped weapon.
    public int EquippedWeaponID;
}

// Defines the player.
public class GameDataPlayer
{
    public const string DEFAULT_PLAYER_NAME = "Agorai";

    // The players current level.
    private int m_level = 1;

    // The players total experience.
    private int m_experience;

    // The players soft currency.
    private int m_softCurrency;

    // The players hard currency.
    private int m_hardCurrency;

    private string m_playerName = DEFAULT_PLAYER_NAME;

    // Player's skills.
    private Dictionary<int, int> m_skillLevels = new Dictionary<int, int>();

    public GameDataPlayer()
    {
    }

    public GameDataPlayer(string playerName)
    {
        m_playerName = playerName;
    }

    /// <summary>
    /// Leaves the name untouched and does not clear the inventory.
    /// </summary>
    public void Reset()
    {
        m_level = 1;
        m_experience = 0;
        m_softCurrency = 0;
        m_hardCurrency = 0;
        m_skillLevels.Clear();
    }

    public void Load(GameDataSavePlayer saveData)
    {
        m_playerName = saveData.PlayerName;
        m_level = saveData.Level;
        m_experience = saveData.Experience;
        m_softCurrency = saveData.SoftCurrency;
        m_hardCurrency = saveData.HardCurrency;
        // Holds the save's dictionary object, not a copy, so later GiveSkill and UpgradeSkill
        // calls also change saveData.SkillLevels.
        m_skillLevels = saveData.SkillLevels;

        GameData data = GameData.GetInstance();
        Inventory inventory = data.GetInventory();
        // Weapons are added without clearing the inventory first, and they must be added before
        // equipping, because Inventory.EquipWeapon ignores a null asset and a weapon whose ID it
        // does not hold.
        for (int i = 0; i < saveData.WeaponIDs.Count; ++i)
        {
            inventory.AddWeapon(saveData.WeaponIDs[i]);
        }

        inventory.EquipWeapon(data.GetAssetsData().GetWeaponAsset(saveData.EquippedWeaponID));
    }

    /// <summary>
    /// Types other than the two currencies are ignored; a negative amount subtracts, and nothing
    /// stops a balance from going below zero.
    /// </summary>
    public void AddCurrency(ECurrencyType type, int amount)
    {
        if (type == ECurrencyType.SoftCurrency)
        {
            m_softCurrency += amount;
        }
        else if (type == ECurrencyType.HardCurrency)
        {
            m_hardCurrency += amount;
        }
    }

    public int GetCurrency(ECurrencyType type)
    {
        if (type == ECurrencyType.SoftCurrency)
        {
            return m_softCurrency;
        }
        else if (type == ECurrencyType.HardCurrency)
        {
            return m_hardCurrency;
        }
        else
        {
            return 0;
        }
    }

    public void AddExperience(int experience)
    {
        m_experience += experience;
        // At most one level is gained per call, and the threshold is subtracted rather than reset;
        // e.g. if GetNextLevelExperience(1) is 100, level 1 with 90 plus 250 gives level 2 with
        // 240, even if 240 passes level 2's threshold.
        if (m_experience >= SkillSystem.GetNextLevelExperience(m_level))
        {
            m_experience -= SkillSystem.GetNextLevelExperience(m_level);
            m_level += 1;
        }
    }

    #region MULTIPLIERS
    /// <summary>
    /// Skill value and premium boost are percentage points; e.g. a skill value of 10 plus a boost
    /// of 20 gives 1.0 + 30 / 100 = 1.3, and having neither gives 1.0.
    /// </summary>
    public float GetHardCurrencyRewardMultiplier()
    {
        float multiplier = 1.0f;
        float rewardAmount = 0.0f;
        if (HasSkill(SkillSystem.ID_SKILL_TRANSMUTATION))
        {
            rewardAmount += SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_TRANSMUTATION);
        }
        if (GameData.GetInstance().HasPremiumKey() == true)
        {
            rewardAmount += GameData.PREMIUM_KEY_HARD_CURRENCY_BOOST;
        }

        if (rewardAmount != 0.0f)
        {
            multiplier += (rewardAmount / 100.0f);
        }

        return multiplier;
    }

    public float GetSoftCurrencyRewardMultiplier()
    {
        float multiplier = 1.0f;
        float rewardAmount = 0.0f;
        if (HasSkill(SkillSystem.ID_SKILL_GOLD_HUNTER))
        {
            rewardAmount += SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_GOLD_HUNTER);
        }
        if (GameData.GetInstance().HasPremiumKey() == true)
        {
            rewardAmount += GameData.PREMIUM_KEY_SOFT_CURRENCY_BOOST;
        }
         
        if (rewardAmount != 0.0f)
        {
            multiplier += (rewardAmount / 100.0f);
        }

        return multiplier;
    }

    /// <summary>
    /// Only the premium key feeds this one; no skill affects experience rewards.
    /// </summary>
    public float GetExperienceRewardMultiplier()
    {
        float multiplier = 1.0f;
        float rewardAmount = 0.0f;
        if (GameData.GetInstance().HasPremiumKey() == true)
        {
            rewardAmount += GameData.PREMIUM_KEY_XP_BOOST;
        }
         

        if (rewardAmount != 0.0f)
        {
            multiplier += (rewardAmount / 100.0f);
        }

        return multiplier;
    }
    #endregion

    public int GetLevel()
    {
        return m_level;
    }

    /// <summary>
    /// Changes the level alone; experience is not adjusted to match.
    /// </summary>
    public void SetCheatLevel(int level)
    {
        m_level = level;
    }

    public int GetExperience()
    {
        return m_experience;
    }

    public string GetPlayerName()
    {
        return m_playerName;
    }

    /// <summary>
    /// Returns a copy, so callers cannot alter skills through the result.
    /// </summary>
    public Dictionary<int, int> GetAllSkillLevels()
    {
        Dictionary<int, int> skillsDict = new Dictionary<int, int>();
        foreach (KeyValuePair<int, int> kvp in m_skillLevels)
        {
            skillsDict.Add(kvp.Key, kvp.Value);
        }

        return skillsDict;
    }

    public List<int> GetAllWeaponIDs()
    {
        List<int> weaponIDs = new List<int>();
        Inventory inventory = GameData.GetInstance().GetInventory();
        for (int i = 0; i < inventory.GetWeaponsCount(); ++i)
        {
            weaponIDs.Add(inventory.GetWeaponID(i));
        }

        return weaponIDs;
    }

    /// <summary>
    /// Needs an equipped weapon: GetEquippedWeapon returns null after Inventory.Clear or before any
    /// successful EquipWeapon, and reading .ID on null throws.
    /// </summary>
    public int GetEquippedWeaponID()
    {
        return GameData.GetInstance().GetInventory().GetEquippedWeapon().ID;
    }

    /// <summary>
    /// Sets the level outright, so calling this for an owned skill can lower it as well as raise
    /// it.
    /// </summary>
    public void GiveSkill(int id, int level = 1)
    {
        if (!m_skillLevels.ContainsKey(id))
        {
            m_skillLevels.Add(id, level);
        }
        else
        {
            m_skillLevels[id] = level;
        }
    }

    /// <summary>
    /// The skill must already be owned, because the dictionary indexer throws KeyNotFoundException
    /// for a missing ID; there is no upper cap here.
    /// </summary>
    public void UpgradeSkill(int id)
    {
        m_skillLevels[id] += 1;
    }

    /// <summary>
    /// Slots 0, 1 and 2 each map to one spell family and return the highest-numbered variant owned,
    /// checking 3 before 2 before 1; other slots, or a slot with none owned, give null.
    /// </summary>
    public SkillDef GetEquippedSpell(int slot)
    {
        switch (slot)
        {
            case 0:
                if (HasSkill(SkillSystem.ID_SKILL_SPELL_EXPLOSION3))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_EXPLOSION3);
                }
                else if (HasSkill(SkillSystem.ID_SKILL_SPELL_EXPLOSION2))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_EXPLOSION2);
                }
                else if (HasSkill(SkillSystem.ID_SKILL_SPELL_EXPLOSION1))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_EXPLOSION1);
                }
                break;

            case 1:
                if (HasSkill(SkillSystem.ID_SKILL_SPELL_LIGHTING_STRIKE3))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_LIGHTING_STRIKE3);
                }
                else if (HasSkill(SkillSystem.ID_SKILL_SPELL_LIGHTING_STRIKE2))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_LIGHTING_STRIKE2);
                }
                else if (HasSkill(SkillSystem.ID_SKILL_SPELL_LIGHTING_STRIKE1))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_LIGHTING_STRIKE1);
                }
                break;
            case 2:
                if (HasSkill(SkillSystem.ID_SKILL_SPELL_TORNADO3))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_TORNADO3);
                }
                else if (HasSkill(SkillSystem.ID_SKILL_SPELL_TORNADO2))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_TORNADO2);
                }
                else if (HasSkill(SkillSystem.ID_SKILL_SPELL_TORNADO1))
                {
                    return GameData.GetInstance().GetAssetsData().GetSkillAssetByID(SkillSystem.ID_SKILL_SPELL_TORNADO1);
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// Only checks for the key, so a skill stored at level 0 still counts as owned.
    /// </summary>
    public bool HasSkill(int id)
    {
        return m_skillLevels.ContainsKey(id);
    }

    public int GetSkillLevel(int id)
    {
        if (m_skillLevels.ContainsKey(id))
        {
            return m_skillLevels[id];
        }

        return 0;
    }

    /// <summary>
    /// Reads and writes the same field as GetExperience; setting it skips the level-up check in
    /// AddExperience.
    /// </summary>
    public int Experience
    {
        get
        {
            return m_experience;
        }
        set
        {
            m_experience = value;
        }
    }
    
    public int GetCountSkills()
    {
	 	return m_skillLevels.Count;
    }

}
