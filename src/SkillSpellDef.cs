/*
 * A skill that is a castable spell. On top of SkillDef it adds cooldown, mana cost, slot sprite,
 * particle prefab and target marker, reports IsSpell as true, and takes its base upgrade value
 * from a table of level thresholds.
 */
using System;
using UnityEngine;

[Serializable]
public class SkillSpellDef : SkillDef
{

	[Serializable]
	public class Upgrade {
			public int m_level;
			public int m_value;
	}
	
    [SerializeField] protected Upgrade[] m_upgradeValues;
		
		[SerializeField]private float m_cooldown = 0;
		[SerializeField] private float m_manaCost = 0;
    [SerializeField] private string m_slotSpriteName = null;
    [SerializeField] private GameObject m_particlePrefab;
		[SerializeField] private GameObject m_marker;

		/// <summary>
		/// Keeps the last entry whose m_level is at or below the level. With ascending thresholds
		/// 1, 5 and 10, level 7 picks the entry for 5. Below every threshold it falls back to entry
		/// 0, and an empty table throws IndexOutOfRangeException.
		/// </summary>
		public override float GetBaseUpgradeValue(int level)
		{
				int index = 0;
				// loop to find which value to use
				for(int i = 0; i < m_upgradeValues.Length; i++) {
						if(level >= m_upgradeValues[i].m_level) {
								index = i;
						}
				}
				return m_upgradeValues[index].m_value;
		}

		public override bool IsSpell() {
				return true;
		}

		public float Cooldown
		{
				get { return m_cooldown; }
		}

		public float ManaCost
		{
				get { return m_manaCost; }
		}

    public string SlotSpriteName
    {
        get { return m_slotSpriteName; }
    }

    public GameObject ParticlePrefab
    {
        get { return m_particlePrefab; }
    }

		public GameObject SpellMarker
		{
				get { return m_marker; }
		}
}
