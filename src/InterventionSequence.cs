/*
 * Holds the runtime state of one ordered run of interventions built from a definition: each
 * InterventionDef becomes an Intervention, and the sequence tracks a current index, an unlocked
 * flag and an ended flag. Callers advance with SetNextIntervention; once the index passes the last
 * entry, IsEnded is true and GetCurrentIntervention returns null. IsUnlockedAt checks level
 * progress and, for gameplay screens, which level is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InterventionSequence
{
	private InterventionSequenceDef m_definition;
	private bool m_isUnlocked = true;
	private bool m_isEnded;
	private int m_interventionIndex;

	private List<Intervention> m_interventions;

	public InterventionSequence(InterventionSequenceDef definition)
	{
		m_definition = definition;

		List<InterventionDef> interventions = m_definition.GetInterventions();
		m_interventions = new List<Intervention>();

		for (int i = 0; i < interventions.Count; ++i)
		{
			Intervention intervention = new Intervention(interventions[i]);
			m_interventions.Add(intervention);
		}

		Reset();
	}

	public void Reset()
	{
		m_isUnlocked = true;
		m_interventionIndex = 0;
		m_isEnded = false;
	}

	public void SetNextIntervention()
	{
		++m_interventionIndex;

		// With three interventions, the third call moves the index to 3 and ends the sequence;
		// further calls keep raising the index.
		if (m_interventionIndex >= m_interventions.Count)
		{
			m_isEnded = true;
		}
	}

	public Intervention GetCurrentIntervention()
	{
		if (m_interventionIndex < m_interventions.Count)
		{
			return m_interventions[m_interventionIndex];
		}

		return null;
	}

	public Intervention GetIntervention(string interventionID)
	{
		for (int i = 0; i < m_interventions.Count; ++i)
		{
			// Returns the first intervention whose ID matches, or null if none does.
			if (m_interventions[i].GetID() == interventionID)
			{
				return m_interventions[i];
			}
		}

		return null;
	}

	public void SetIsUnlocked(bool isUnlocked)
	{
		m_isUnlocked = isUnlocked;
	}

	public bool IsUnlocked()
	{
		return m_isUnlocked;
	}

	public bool IsUnlockByGame()
	{
		return m_definition.IsUnlockByGame();
	}

	public bool IsUnlockedAt()
	{
		GameDataLevel levelData = GameData.GetInstance().GetLevelData();

		string unlockAtMission = m_definition.GetUnlockAtMission();

		// With no unlock mission set, the mission and wave checks are skipped.
		if (string.IsNullOrEmpty(unlockAtMission) == false)
		{
			if (levelData.IsLevelUnlocked(unlockAtMission) == false)
			{
				return false;
			}

			int unlockAtWave = m_definition.GetUnlockAtWave();

			int currentWave = levelData.GetCurrentWave(unlockAtMission);
			// For example, an unlock wave of 3 with current wave 2 keeps the sequence locked.
			if (currentWave < unlockAtWave)
			{
				return false;
			}
		}

		Game game = Game.GetInstance();
		LevelDef currentLevel = null;

		if (game != null)
		{
			currentLevel = game.GetSelectedLevelDef();
		}

		// On a screen whose ID contains "Gameplay", the selected level must be the unlock mission;
		// this check applies only when a level is selected.
		if (currentLevel != null && m_definition.GetScreenID().Contains("Gameplay") == true && currentLevel.GetID() != unlockAtMission)
		{
			return false;
		}

		return true;
	}

	public string GetCompleteInterventionID()
	{
		return m_definition.GetCompleteInterventionID();
	}

	public bool IsEnded()
	{
		return m_isEnded;
	}

	public bool IsOnceOnly()
	{
		return m_definition.IsOnceOnly();
	}

	public string GetID()
	{
		return m_definition.GetID();
	}

	public string GetScreenID()
	{
		return m_definition.GetScreenID();
	}
}
