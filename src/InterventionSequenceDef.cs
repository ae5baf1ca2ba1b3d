/*
 * Serialized asset that groups interventions into a sequence and holds the conditions the manager
 * checks: the screen it appears on, the mission and wave that unlock it, a prerequisite
 * intervention ID, whether only the game itself unlocks it, and whether it plays once.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterventionSequenceDef : ScriptableObject
{
	[SerializeField] private string m_ID;
	[SerializeField] private string m_screenID;
	[SerializeField] private string m_unlockAtMission;
	[SerializeField] private int m_unlockAtWave;
	[SerializeField] private string m_completeInterventionID;
	[SerializeField] private bool m_unlockByGame;
	[SerializeField] private List<InterventionDef> m_interventions;
	[SerializeField] private bool m_onceOnly = true;

	public string GetID()
	{
		return m_ID;
	}
	
	public string GetScreenID()
	{
		return m_screenID;
	}

	public string GetUnlockAtMission()
	{
		return m_unlockAtMission;
	}

	public int GetUnlockAtWave()
	{
		return m_unlockAtWave;
	}
	
	public string GetCompleteInterventionID()
	{
		return m_completeInterventionID;
	}

	public bool IsOnceOnly()
	{
		return m_onceOnly;
	}

	public bool IsUnlockByGame()
	{
		return m_unlockByGame;
	}

	/// <summary>
	/// Builds a new list on each call, so callers can add or remove entries without changing the
	/// asset's serialized list.
	/// </summary>
	public List<InterventionDef> GetInterventions()
	{
		List<InterventionDef> interventions = new List<InterventionDef>();

		for (int i = 0; i < m_interventions.Count; ++i)
		{
			interventions.Add(m_interventions[i]);
		}
		
		return interventions;
	}
}
