/*
 * Builds the castle from the player's owned skills and turns damage into sounds and visible
 * destruction. Initialise hides every optional defence, then shows the lava dyke (or else the
 * moat), the highest wall level owned, and any hired archers. It must run before ApplyDamage,
 * which relies on the level it chose. Every ApplyDamage overload passes its damage to the player,
 * and the player's health percentage picks an impact sound and advances the current Level's
 * destruction phase.
 */
using UnityEngine;
using System;

public class Castle : MonoBehaviour
{
    [Serializable] public class Level {
        [SerializeField] private GameObject m_model;
        [SerializeField] private string m_impactSoundHit;
				[SerializeField] private string m_impactSoundMedium;
				[SerializeField] private string m_impactSoundDestroyed;
				[SerializeField] private GameObject[] m_destructionPhases;

				/// <summary>
				/// -1 means no destruction phase is shown yet.
				/// </summary>
				private int m_currentPhase = -1;

        /// <summary>
        /// Hides every phase object and resets the phase along with the model, so a reused level
        /// starts intact.
        /// </summary>
        public void SetActive(bool isActive)
        {
            m_model.SetActive(isActive);
					m_currentPhase = -1;
					for(int i = 0; i < m_destructionPhases.Length; i++) {
							m_destructionPhases[i].SetActive(false);
					}
        }

				public string GetImpactSoundHit() {
						return m_impactSoundHit;
				}

				public string GetImpactSoundMedium() {
						return m_impactSoundMedium;
				}

				public string GetImpactSoundDestroyed() {
						return m_impactSoundDestroyed;
				}

				/// <summary>
				/// Valid phases are 0 to 3, so phase 3 needs at least four phase objects. Only the
				/// phase just below the new one is hidden, and phase 0 hides nothing.
				/// </summary>
				public void SetDestrutionPhase(int phase) {
						// remove previous
						if(phase == 1) {
								m_destructionPhases[0].SetActive(false);
						}
						else if(phase == 2) {
								m_destructionPhases[1].SetActive(false);
						}
						else if(phase == 3) {
								m_destructionPhases[2].SetActive(false);
						}

						m_destructionPhases[phase].SetActive(true);
						m_currentPhase = phase;
				}

				public int GetCurrentPhase() {
						return m_currentPhase;
				}
    }

    [SerializeField] private Level[] m_castleLevels;
    [SerializeField] private GameObject m_moat;
    [SerializeField] private GameObject m_lavaDyke;
    [SerializeField] private AIArcher[] m_archers;
    [SerializeField] private Player m_player;

    /// <summary>
    /// Set by Initialise; ApplyDamage reads its sounds and phases.
    /// </summary>
    private Level m_currentCastleLevel;
		/// <summary>
		/// Counts the threshold sounds played so far, from 0 up to 4.
		/// </summary>
		private int m_soundIndex = 0;

    public void Initialise()
    {
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		if(m_moat != null) {
				m_moat.SetActive(false);
		}

		if(m_lavaDyke != null) {
				m_lavaDyke.SetActive(false);
		}

		if(m_archers != null) {
				for(int i = 0; i < m_archers.Length; i++) {
						m_archers[i].gameObject.SetActive(false);
				}
		}

		// The lava dyke takes priority over the moat. Its slowdown uses the moat skill's value.
		if(player.HasSkill(SkillSystem.ID_SKILL_LAVA_DYKE)) {
				m_lavaDyke.SetActive(true);
				LavaDyke dyke = m_lavaDyke.GetComponent<LavaDyke>();
				dyke.SpeedReductionPct = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_MOAT);
				dyke.Damage = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_LAVA_DYKE);
		}
		else if(player.HasSkill(SkillSystem.ID_SKILL_MOAT)) {
				m_moat.SetActive(true);
				m_moat.GetComponent<Moat>().SpeedReductionPct = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_MOAT);
				
		}
		
		// All levels are hidden first so that exactly one is left active below.
		for(int i = 0; i < m_castleLevels.Length; i++) {
				m_castleLevels[i].SetActive(false);
		}

		// The highest wall skill owned wins; WALL5 needs at least five entries in m_castleLevels.
		if(player.HasSkill(SkillSystem.ID_SKILL_WALL5)) {
				m_castleLevels[4].SetActive(true);
				m_currentCastleLevel = m_castleLevels[4];
		}
		else if(player.HasSkill(SkillSystem.ID_SKILL_WALL4)) {
				m_castleLevels[3].SetActive(true);
				m_currentCastleLevel = m_castleLevels[3];
		}
		else if(player.HasSkill(SkillSystem.ID_SKILL_WALL3)) {
				m_castleLevels[2].SetActive(true);
				m_currentCastleLevel = m_castleLevels[2];
		}
		else if(player.HasSkill(SkillSystem.ID_SKILL_WALL2)) {
				m_castleLevels[1].SetActive(true);
				m_currentCastleLevel = m_castleLevels[1];
		}
		else {
				m_castleLevels[0].SetActive(true);
				m_currentCastleLevel = m_castleLevels[0];
		}

		// The hire skill shows the first archer and gives extra damage to every archer. The second
		// archer depends only on the two-archers skill.
		if(player.HasSkill(SkillSystem.ID_SKILL_HIRE_ARCHER)) {
					m_archers[0].gameObject.SetActive(true);
					for(int i = 0; i < m_archers.Length; i++) {
							m_archers[i].SetExtraDamage(SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_HIRE_ARCHER));
					}
		}
		if(player.HasSkill(SkillSystem.ID_SKILL_TWO_ARCHERS)) {
					m_archers[1].gameObject.SetActive(true);
		}
		
		// Resets the sound thresholds so a new session plays them again.
		m_soundIndex = 0;
    }

    public void ApplyDamage(AIEnemy enemy)
    {
        ApplyDamage(enemy.Damage);
    }

    public void ApplyDamage(Projectile projectile)
    {
        ApplyDamage(projectile.Damage);
    }

    public void ApplyDamage(float damage)
    {
			m_player.ApplyDamage(damage);
			// The cast truncates the percentage: 89 of 120 is 74.17, which becomes 74.
			int healthPct = (int)(m_player.CurrentHealth/m_player.MaxHealth*100f);
			// Each hit plays at most one medium sound and advances the index by one. For example,
			// a hit from 100% to 40% plays one medium sound, and the next hit at 38% plays the
			// second.
			if((healthPct <= 75 && m_soundIndex == 0) || (healthPct <= 50 && m_soundIndex == 1) || (healthPct <= 25 && m_soundIndex == 2)) {
					MasterAudio.PlaySound(m_currentCastleLevel.GetImpactSoundMedium());
					m_soundIndex++;
			}
			else if(healthPct <= 0 && m_soundIndex == 3){
					MasterAudio.PlaySound(m_currentCastleLevel.GetImpactSoundDestroyed());
					m_soundIndex++;
			}
			else {
					MasterAudio.PlaySound(m_currentCastleLevel.GetImpactSoundHit());
			}

			
			// Checks run from the most damaged band down and phases only move forward. A hit from
			// 100% to 20% therefore goes straight to phase 2.
			if(healthPct <= 5 && m_currentCastleLevel.GetCurrentPhase() < 3) {
					m_currentCastleLevel.SetDestrutionPhase(3);
			}
			else if(healthPct <= 25 && m_currentCastleLevel.GetCurrentPhase() < 2) {
					m_currentCastleLevel.SetDestrutionPhase(2);
			}
			else if(healthPct <= 50 && m_currentCastleLevel.GetCurrentPhase() < 1) {
					m_currentCastleLevel.SetDestrutionPhase(1);
			}
			else if(healthPct <= 75 && m_currentCastleLevel.GetCurrentPhase() < 0) {
					m_currentCastleLevel.SetDestrutionPhase(0);
			}
    }
}
