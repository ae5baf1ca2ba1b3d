/*
 * Defines a skill as a ScriptableObject asset: its per-level value and cost, cap, currency,
 * requirements, effect and display text. GetValue turns a level into the skill's effect,
 * IsMaxValue compares that against the cap, and subclasses can override the value, cost and
 * description methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillDef : ScriptableObject
{
		public enum EValueType
		{
				Generic,
				Percentage,
				Damage,
				Health,
				Mana,
		}

		[Serializable]
		public class SkillRequired
		{
				/// <summary>
				/// A prerequisite skill ID and the level it must have.
				/// </summary>
				public int ID;
				public int Level;
		}

		[SerializeField] protected int m_id = 0;
		[SerializeField] protected float m_value = 0;
		[SerializeField] protected float m_maxValue = 0;
		[SerializeField] protected EValueType m_valueType = EValueType.Generic;
		/// <summary>
		/// When set, the base value already applies at level 0 and each level adds an upgrade step.
		/// When clear, level 0 gives 0 and level 1 gives the base value.
		/// </summary>
		[SerializeField] protected bool m_valueOwned = false;
		/// <summary>
		/// Makes upgrades subtract from the value, with m_maxValue acting as a floor.
		/// </summary>
		[SerializeField] protected bool m_reduceValue = false;
		[SerializeField] protected float m_upgradeValue;

		[SerializeField] protected ECurrencyType m_currencyType;
		[SerializeField] protected int m_cost = 0;
		[SerializeField] protected int m_levelRequired;
		[SerializeField] protected List<SkillRequired> m_requiredSkills = null;

		[SerializeField] protected GameObject m_effect;

		[SerializeField] protected string m_name = "Unknown";
		[SerializeField] protected string m_description = "none";
		[SerializeField] protected bool m_showValue = true;

		/// <summary>
		/// Uses integer arithmetic. With m_cost 100, level 0 costs 100, level 1 costs 150 and level
		/// 3 costs 250. With m_cost 5, level 1 costs 5 + 5/2 = 7.
		/// </summary>
		virtual public int GetCost(int level)
		{
				return m_cost + m_cost * level / 2;
		}

		virtual public float GetValue(int level)
		{
				float val = 0f;

				// Levels 0 and 1 return before the cap check. For example, with m_value 10 and an
				// upgrade of 5, not owned, level 4 gives 10 + 5*3 = 25.
				if(!m_valueOwned) {
						if(level == 0) {
								return 0f;
						}
						if(level == 1) {
								return m_value;
						}
						
						if(!m_reduceValue) {
							val = m_value + m_upgradeValue*(level-1);
						}
						else {
								val = m_value - m_upgradeValue*(level-1);
						}
				}
				else {
					if(!m_reduceValue) {
							val = m_value + m_upgradeValue*level;
					}
					else {
							val = m_value - m_upgradeValue*level;
					}
				}

				// increasing value, capped at max
				if(!m_reduceValue) {
						if(val >= m_maxValue && m_maxValue != 0) {
								return m_maxValue;
						}
				}
				else { // reducing value, levels are lower than max
						if(val <= m_maxValue && m_maxValue != 0) {
								return m_maxValue;
						}
				}

				return val;
		}

		/// <summary>
		/// Ignores the level here; SkillSpellDef overrides it with a per-level table.
		/// </summary>
		virtual public float GetBaseUpgradeValue(int level) {
				return m_upgradeValue;
		}

		virtual public float GetUpgradeValue(int level) {
				return m_upgradeValue * level;
		}

		public int ID
		{
				get { return m_id; }
		}

		public string SkillName
		{
				get { return m_name; }
		}

		public ECurrencyType CurrencyType
		{
				get{ return m_currencyType; }
		}

		public int LevelRequired
		{
				get { return m_levelRequired; }
		}

		public GameObject Effect
		{
				get { return m_effect; }
		}

		public float MaxValue
		{
			get{ return m_maxValue; }
		}
	
		virtual public string GetDescription()
		{
				return m_description;
		}

		public string Description
		{
				get { return m_description; }
		}

		public bool IsValuePercentage()
		{
				return m_valueType == EValueType.Percentage;
		}

		public bool IsShowValue()
		{
				return m_showValue;
		}

		public EValueType GetValueType()
		{
				return m_valueType;
		}

		public bool IsMaxValue(int level)
		{
				// value can be infinite
				if(m_maxValue <= 0) {
						return false;
				}

				// value increases
				if(!m_reduceValue) {
					if(GetValue(level) >= m_maxValue) {
							return true;
					}
				} // reducing value, levels are lower than max
				else {
						if(GetValue(level) <= m_maxValue) {
								return true;
						}
				}

				return false;
		}

		/// <summary>
		/// Returns the serialized list itself, not a copy, so changes by the caller alter the
		/// asset.
		/// </summary>
		public List<SkillRequired> GetRequiredSkills()
		{
				return m_requiredSkills;
		}

		virtual public bool IsSpell() {
				return false;
		}
		
}
