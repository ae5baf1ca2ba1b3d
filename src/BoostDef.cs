/*
 * Pairs a boost kind with a number, serialized so it can be edited in the inspector. WeaponDef
 * keeps a list of these as weapon effects, looks values up by kind and formats them as text.
 */
using System;
using UnityEngine;

[Serializable]
public class BoostDef
{
    public enum EType
    {
        None,
        ExtraCriticalDamage,
        ExtraCriticalChance,
        ExtraHealth,
        ExtraMana,
        ExtraDamageReduction,
				ExtraDamageDeflection,
				ExtraSpellDamage,
				Poison1,
				Freeze,
        /// <summary>
        /// Count follows the real kinds, so its value equals the number of entries before it, None
        /// included.
        /// </summary>
        Count,
    }

    [SerializeField] private EType m_type;
    [SerializeField] private float m_Value;


    public EType BoostType
    {
        get { return m_type; }
        set { m_type = value; }
    }

    public float Value
    {
        get { return m_Value; }
        set { m_Value = value; }
    }

}
