/*
 * Converts skill ownership into gameplay numbers. Skill IDs are int constants that are looked up
 * in the skill assets of AssetsData, and each value is read at the player's current level of that
 * skill. RewardsSystem adds the Raven percentage to experience rewards, and GetSkillCost takes the
 * Bargain percentage off upgrade costs. Initialise must build the experience table before
 * GetNextLevelExperience is called.
 */
using HutongGames.PlayMaker;
using UnityEngine;


public class RewardsSystem : MonoBehaviour
{
    /// <summary>
    /// Adds a percentage, truncated toward zero. With baseXP 100 and a Raven value of 10, it
    /// returns 100 + (int)(100 * 10 / 100f) = 110. Without the skill, baseXP is returned unchanged.
    /// </summary>
    public static int GetXPReward(int baseXP)
    {
        var gameData = GameData.GetInstance();
        var playerData = gameData.GetPlayerData();

        if (playerData.HasSkill(SkillSystem.ID_SKILL_RAVEN))
        {
            var xpBonus = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_RAVEN);
            baseXP += (int)(baseXP * xpBonus / 100f);
        }

        return baseXP;
    }
}

public class SkillSystem
{
    public const int ID_SKILL_CRITICAL_SHOT = 0;
    public const int ID_SKILL_CRITICAL_POWER = 1;

    public const int ID_SKILL_WINDSHOT = 3;

    public const int ID_SKILL_TRANSMUTATION = 4;

    public const int ID_SKILL_REPEAL = 5;

    public const int ID_SKILL_HASTE = 6;
    public const int ID_SKILL_BARGAIN = 7;
    public const int ID_SKILL_STUNNING_ARROW = 8;
    public const int ID_SKILL_RAVEN = 9;

    public const int ID_SKILL_PENETRATION = 10;
    public const int ID_SKILL_TWO_ARROWS = 11;
    public const int ID_SKILL_SINGLE_SHOT = 12;

    public const int ID_SKILL_WALL1 = 13;
    public const int ID_SKILL_DEFLECTION = 14;
    public const int ID_SKILL_WALL2 = 15;
    public const int ID_SKILL_WALL3 = 16;

    public const int ID_SKILL_TRAP_MINES = 17;
    public const int ID_SKILL_MOAT = 18;

    public const int ID_SKILL_DAMAGE_REDUCTION = 19;
    public const int ID_SKILL_MORE_MINES = 20;
    public const int ID_SKILL_WALL4 = 21;
    public const int ID_SKILL_MINES_RESPAWN = 22;

    public const int ID_SKILL_LAVA_DYKE = 23;
    public const int ID_SKILL_WALL5 = 24;

    public const int ID_SKILL_SPELL_EXPLOSION1 = 26;
    public const int ID_SKILL_MANA = 27;
    public const int ID_SKILL_MANA_REGENERATION = 28;
    public const int ID_SKILL_SPELL_LIGHTING_STRIKE1 = 29;
    public const int ID_SKILL_SPELL_TORNADO1 = 30;
    public const int ID_SKILL_IMPROVED_FORMULA = 31;
    public const int ID_SKILL_SPELL_EXPLOSION2 = 32;
    public const int ID_SKILL_SPELL_LIGHTING_STRIKE2 = 33;
    public const int ID_SKILL_SPELL_TORNADO2 = 34;
    public const int ID_SKILL_SPELL_EXPLOSION3 = 35;
    public const int ID_SKILL_SPELL_LIGHTING_STRIKE3 = 36;
    public const int ID_SKILL_SPELL_TORNADO3 = 37;

    public const int ID_SKILL_GOLD_HUNTER = 2;
    public const int ID_SKILL_HIRE_ARCHER = 38;
    public const int ID_SKILL_TWO_ARCHERS = 39;

    /// <summary>
    /// BasicDamageUpgrade, which Player checks, has no skill, so no asset uses its value.
    /// </summary>
    public enum ESkillID
    {
        BasicDamageUpgrade = -1
    }

    public const int MAX_LEVEL = 99;

    /// <summary>
    /// Index level - 1 holds the experience needed to leave that level, so levels 1 to 99 map to
    /// indices 0 to 98.
    /// </summary>
    private static int[] m_nextLevelExperience = new int[MAX_LEVEL];

    /// <summary>
    /// Keeps a running sum of floor(i + 160 * 2^(i/7)) and stores a quarter of it, using integer
    /// division. For i = 1 the term is floor(1 + 176.65) = 177, so the entry is 177 / 4 = 44. For i
    /// = 2 the total becomes 177 + floor(2 + 195.04) = 374, so the entry is 93.
    /// </summary>
    public static void Initialise()
    {
        var total = 0;
        var experience = 0;
        for (int i = 1; i <= m_nextLevelExperience.Length; i++)
        {
            total += (int)Mathf.Floor((float)i + (160.0f * Mathf.Pow(2.0f, (float)i / 7.0f)));
            experience = (int)Mathf.Floor(total / 4);
            m_nextLevelExperience[i - 1] = experience;
        }
    }

    /// <summary>
    /// Accepts currentLevel from 1 to MAX_LEVEL only. A value of 0 or 100 indexes outside the array
    /// and throws.
    /// </summary>
    public static int GetNextLevelExperience(int currentLevel)
    {
        return m_nextLevelExperience[currentLevel - 1];
    }

    /// <summary>
    /// Gives 0 when no skill asset has this ID, so callers get no bonus instead of an error.
    /// </summary>
    public static float GetSkillValue(int id, int level)
    {
        var gameData = GameData.GetInstance();
        var assetsData = gameData.GetAssetsData();
        var skill = assetsData.GetSkillAssetByID(id);
        if (skill != null)
        {
            return skill.GetValue(level);
        }

        return 0.0f;
    }

    /// <summary>
    /// Same as the two-argument form, with the level taken from the player's data.
    /// </summary>
    public static float GetSkillValue(int id)
    {
        var playerData = GameData.GetInstance().GetPlayerData();
        var level = playerData.GetSkillLevel(id);

        return GetSkillValue(id, level);
    }

    public static float GetSkillUpgradeValue(int id, int level)
    {
        var gameData = GameData.GetInstance();
        var assetsData = gameData.GetAssetsData();
        var skill = assetsData.GetSkillAssetByID(id);
        if (skill != null)
        {
            return skill.GetUpgradeValue(level);
        }

        return 0.0f;
    }

    public static float GetSkillUpgradeValue(int id)
    {
        var playerData = GameData.GetInstance().GetPlayerData();
        var level = playerData.GetSkillLevel(id);

        return GetSkillUpgradeValue(id, level);
    }

    /// <summary>
    /// An unowned skill is priced at level 0. With Bargain, the cost drops by a truncated
    /// percentage: a cost of 250 with a value of 20 gives 250 - (int)(20 * 250 / 100f) = 200.
    /// </summary>
    public static int GetSkillCost(SkillDef skill)
    {
        var playerData = GameData.GetInstance().GetPlayerData();

        var level = 0;
        if (playerData.HasSkill(skill.ID))
        {
            level = playerData.GetSkillLevel(skill.ID);
        }

        var upgradeCost = skill.GetCost(level);
        if (playerData.HasSkill(SkillSystem.ID_SKILL_BARGAIN))
        {
            var skillValue = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_BARGAIN);
            upgradeCost -= (int)(skillValue * upgradeCost / 100.0f);
        }

        return upgradeCost;
    }
}
