/*
 * Defines a weapon as a ScriptableObject asset: its id, name, description, damage range, cost,
 * required level, prefabs and a list of BoostDef effects. It answers effect queries by searching
 * that list and builds a readable summary with one line per effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeaponDef : ScriptableObject
{
    private const int COST_MODIFIER = 20;

    [SerializeField] private int m_id;
    [SerializeField] private string m_name;
    [SerializeField] private string m_description;
    [SerializeField] private int m_minDamage;
    [SerializeField] private int m_maxDamage;
    [SerializeField] private int m_cost;
    [SerializeField] private List<BoostDef> m_effects;
    [SerializeField] private GameObject m_effectPrefab;
    [SerializeField] private int m_levelRequired;
    [SerializeField] private GameObject m_prefab;

    public int ID
    {
        get { return m_id; }
    }

    public string WeaponName
    {
        get { return m_name; }
    }

    public int MinimumDamage
    {
        get { return m_minDamage; }
    }

    public int MaximumDamage
    {
        get { return m_maxDamage; }
    }

    public int GetCost()
    {
        return m_cost;
    }

    public GameObject Prefab
    {
        get { return m_prefab; }
    }

    /// <summary>
    /// A linear search that stops at the first effect of the given kind.
    /// </summary>
    public bool HasEffect(BoostDef.EType effectType)
    {
        for (int i = 0; i < m_effects.Count; i++)
        {
            if (m_effects[i].BoostType == effectType)
            {
                return true;
            }
        }
        return false;
    }

    public string GetEffectStr()
    {
        // Lines are joined with "\n" before every effect after the first. For example, a 5%
        // critical chance plus freeze gives "+ 5% Critical Chance\nEffect: Freeze".
        string effect = string.Empty;

        for (int i = 0; i < m_effects.Count; i++)
        {
            if (i > 0)
            {
                effect += "\n";
            }

            // The number is formatted with default float formatting, so 2.5 prints as "2.5" in the
            // current culture. Poison1 and Freeze show no number.
            switch (m_effects[i].BoostType)
            {
                case BoostDef.EType.ExtraCriticalDamage:
                    effect += "+ " + m_effects[i].Value + "% Critical Damage";
                    break;
                case BoostDef.EType.ExtraCriticalChance:
                    effect += "+ " + m_effects[i].Value + "% Critical Chance";
                    break;
                case BoostDef.EType.ExtraHealth:
                    effect += "+ " + m_effects[i].Value + " Health";
                    break;
                case BoostDef.EType.ExtraMana:
                    effect += "+ " + m_effects[i].Value + " Mana";
                    break;
                case BoostDef.EType.Poison1:
                    effect += "Effect: Poison";
                    break;
                case BoostDef.EType.Freeze:
                    effect += "Effect: Freeze";
                    break;
				case BoostDef.EType.ExtraDamageReduction:
                    effect += "+ " + m_effects[i].Value + "% Damage Reduction";
                    break;
				case BoostDef.EType.ExtraDamageDeflection:
                    effect += "+ " + m_effects[i].Value + "% Damage Deflection Chance";
                    break;
				case BoostDef.EType.ExtraSpellDamage:
                    effect += "+ " + m_effects[i].Value + "% Spell Damage";
                    break;
                // None and Count add no text, but after the first entry they still leave the
                // newline, which produces a blank line.
                default:
                    effect += string.Empty;
                    break;
            }
        }

        return effect;
    }

    /// <summary>
    /// Returns the first matching effect's value, or 0 when absent. An absent effect therefore
    /// looks the same as one whose value is 0; HasEffect tells them apart.
    /// </summary>
    public float GetEffectValue(BoostDef.EType effectType)
    {
        for (int i = 0; i < m_effects.Count; i++)
        {
            if (m_effects[i].BoostType == effectType)
            {
                return m_effects[i].Value;
            }
        }

        return 0;
    }

    public int LevelRequired
    {
        get { return m_levelRequired; }
    }

    public GameObject EffectPrefab
    {
        get { return m_effectPrefab; }
    }

    public string Description
    {
        get { return m_description; }
    }

}
