/*
 * Decides when a scripted intervention dialog may appear and then shows it. Initialise takes the
 * active sequence list from GameData; it must run before the lookup methods, which loop over that
 * list directly. CheckForInterventions or StartDialog pick a sequence that passes
 * CheckInterventionRequirements, store it as the current sequence, and start a coroutine that
 * waits for the loading screen and the definition's delay before opening Popup_Dialog. When the
 * dialog closes, OnInterventionEnd locks the sequence in GameData, removes it from the list,
 * saves, broadcasts OnInterventionEnded and calls the registered end delegate.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using com.ootii.Messages;
using SG;

public class InterventionManager : MonoBehaviour 
{
	public delegate void OnInterventionEndDelegate();

	private static InterventionManager s_instance;

	private List<InterventionSequence> m_activeInterventions;
	private InterventionSequence m_currentSequence;
	private OnInterventionEndDelegate m_onInterventionEnd;
	private bool m_isEnabled = true;

	void Awake()
	{
		if (s_instance  == null)
		{
			s_instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public void Initialise()
	{
		m_activeInterventions = GameData.GetInstance().GetInterventionsData().GetActiveInterventions();
		m_currentSequence = null;
	}

	public bool CheckForInterventions()
	{
		if (m_activeInterventions == null || m_isEnabled == false)
		{
			return false;
		}

		for (int i = 0; i < m_activeInterventions.Count; ++i)
		{
			InterventionSequence intervention = m_activeInterventions[i];

			// Sequences flagged unlock-by-game are left to StartDialog. Among the rest, the first
			// in list order that passes the checks is chosen.
			if (intervention.IsUnlockByGame() == true || CheckInterventionRequirements(intervention) == false)
			{
				continue;
			}

			m_currentSequence = intervention; 
			StartCoroutine(DisplayIntervention(intervention.GetCurrentIntervention()));

			// Returns as soon as one dialog is scheduled, so at most one intervention starts per
			// call.
			return true;
		}

		return false;
	}

	public void StartDialog(string dialogID)
	{
		if (m_activeInterventions == null || m_isEnabled == false)
		{
			return;
		}

		// An unknown ID gives null, and CheckInterventionRequirements rejects null.
		InterventionSequence interventionSequence = GetInterventionSequence(dialogID);

		if (CheckInterventionRequirements(interventionSequence) == true)
		{
			m_currentSequence = interventionSequence;
			StartCoroutine(DisplayIntervention(interventionSequence.GetCurrentIntervention()));
		}
	}

	private bool CheckInterventionRequirements(InterventionSequence interventionSequence)
	{
		if (interventionSequence == null || m_isEnabled == false)
		{
			return false;
		}
		
		GameData gameData = GameData.GetInstance();

		// Both the sequence's own unlock state and the saved unlock flag in GameData must allow
		// the sequence.
		if (interventionSequence.IsUnlocked() == false || gameData.GetInterventionsData().IsInterventionUnlocked(interventionSequence.GetID()) == false)
		{
			return false;
		}
		
		if (interventionSequence.IsEnded() == true)
		{
			return false;
		}
		
		if (interventionSequence.IsUnlockedAt() == false)
		{
			return false;
		}

		// When a prerequisite ID is set, it must name a sequence that has already ended or is no
		// longer in the active list (see IsInterventionCompleted).
		string interventionID = interventionSequence.GetCompleteInterventionID();

		if (string.IsNullOrEmpty(interventionID) == false && IsInterventionCompleted(interventionID) == false)
		{
			return false;
		}

		SGSceneManager sceneManager = SGSceneManager.GetInstance();

		if (sceneManager.IsMainMenuActive() == true)
		{
			return false;
		}

		// The screen ID may match either the active screen or an open popup. When it matches a
		// screen, any open popup blocks the dialog so it does not stack over that popup.
		if (sceneManager.IsScreenActive(interventionSequence.GetScreenID()) == false)
		{
			if (sceneManager.IsPopUpActive(interventionSequence.GetScreenID()) == false)
			{
				return false;
			}
		}
		else if (sceneManager.IsAnyPopUpActive() == true)
		{
			return false;
		}

		return true;
	}

	public bool IsInterventionCompleted(string interventionID)
	{
		if (string.IsNullOrEmpty(interventionID))
		{
			return false;
		}
		
		InterventionSequence currentIntervention =  GetInterventionSequence(interventionID);
		
		// An ID that is not in the active list counts as completed, because completed sequences
		// are removed from that list; e.g. after SetInterventionCompleted("X"),
		// IsInterventionCompleted("X") returns true.
		if (currentIntervention != null && currentIntervention.IsEnded() == false)
		{
			return false;
		}
		
		return true;
	}

	public void SetInterventionCompleted(string interventionID)
	{
		InterventionSequence currentIntervention = GetInterventionSequence(interventionID);
		
		if (currentIntervention == null)
		{
			return;
		}
		
		GameData gameData = GameData.GetInstance();
		GameDataInterventions gameDataInterventions = gameData.GetInterventionsData();
		
		// Matches OnInterventionEnd but for a sequence finished by ID, and clears the current
		// sequence only when it is the one being completed.
		gameDataInterventions.SetInterventionUnlocked(currentIntervention, false);
		m_activeInterventions.Remove(currentIntervention);

		if (m_currentSequence == currentIntervention)
		{
			m_currentSequence = null;
		}

		gameData.SaveGame();
	}

	public void CancelActiveIntervention()
	{
		if (this.gameObject != null)
		{
			// Stops the pending display coroutine, so a dialog that is queued but not yet opened
			// does not appear.
			StopAllCoroutines();
			m_currentSequence = null;
		}
	}

	public InterventionSequence GetInterventionSequence(string interventionID)
	{
		for (int i = 0; i < m_activeInterventions.Count; ++i)
		{
			if (m_activeInterventions[i].GetID() == interventionID)
			{
				return m_activeInterventions[i];
			}
		}

		return null;
	}

	private void OnInterventionEnd(SSController ctrl = null)
	{
		GameData gameData = GameData.GetInstance();
		GameDataInterventions gameDataInterventions = gameData.GetInterventionsData();

		// Acts on the sequence that was stored when the dialog was scheduled.
		gameDataInterventions.SetInterventionUnlocked(m_currentSequence, false);
		m_activeInterventions.Remove(m_currentSequence);

		m_currentSequence = null;

		gameData.SaveGame();

		MessageDispatcher.SendMessage("OnInterventionEnded");

		if (m_onInterventionEnd != null)
		{
			m_onInterventionEnd();
		}
	}

	private void OnPopupClosed()
	{
		MessageDispatcher.SendMessage("OnInterventionEnded");
		
		if (m_onInterventionEnd != null)
		{
			m_onInterventionEnd();
		}
	}

	public IEnumerator DisplayIntervention(Intervention intervention)
	{
		// Checks every 0.05 seconds until the loading screen is gone, then waits the definition's
		// delay; e.g. with a delay of 1.5, the dialog opens about 1.5 seconds after loading ends.
		while (UIActions.GetInstance().IsLoadingScreenActive() == true)
		{
			yield return new WaitForSeconds(0.05f);
		}

		InterventionDef interventionDef = intervention.GetDefinition();

		yield return new WaitForSeconds(interventionDef.GetDelay());

		GameSceneManager sceneManager = GameSceneManager.GetInstance();
		// Passes the whole current sequence as the dialog's data, not the single intervention, and
		// routes the close callback to OnInterventionEnd.
		sceneManager.ShowDialog("Popup_Dialog", m_currentSequence, null, OnInterventionEnd);
	}
	
	public void SetOnInterventionEnd(OnInterventionEndDelegate onInterventionEnd)
	{
		// Holds only one delegate; a later call replaces the earlier one.
		m_onInterventionEnd = onInterventionEnd;
	}

	public void AddOnInterventionEnd(string interventionID, Intervention.OnInterventionEnd onInterventionEnd)
	{
		Intervention intervention = GetIntervention(interventionID);
		
		if (intervention != null)
		{
			intervention.AddOnInterventionEnd(onInterventionEnd);
		}
	}

	/// <summary>
	/// Searches each active sequence in order and returns the first contained intervention with
	/// this ID.
	/// </summary>
	public Intervention GetIntervention(string interventionID)
	{
		for (int i = 0; i < m_activeInterventions.Count; ++i)
		{
			Intervention intervention = m_activeInterventions[i].GetIntervention(interventionID);

			if (intervention != null)
			{
				return intervention;
			}
		}

		return null;
	}

	public bool IsIntereventionActive()
	{
		return m_currentSequence != null;
	}

	public bool IsEnabled
	{
		get { return m_isEnabled; }
		set { m_isEnabled = value; }
	}

	public static InterventionManager GetInstance()
	{
		return s_instance;
	}
}
