/*
 * Plays an InterventionSequence as a character dialog. OnSet shows the first intervention's
 * speaker and message and plays a slide-in. Update waits for each animation to end: after a
 * slide-in it pauses the game, and after a slide-out it either starts the next intervention or
 * closes the dialog. OnClick advances messages and, past the last one, ends the intervention and
 * starts the slide-out. The two flags record which animation is pending.
 */
using UnityEngine;

using CalveLor;

/// <summary>
/// Dialog popup logic
/// </summary>
public class Popup_Dialog : Popup
{
	#region types
	/// <summary>
	/// Names are compared with intervention titles through ToString, and StartDialog maps Adonia,
	/// Peasant and Diri to m_characters slots 0, 1 and 2.
	/// </summary>
	private enum ECharacter
	{
		Adonia							= 0,
		Peasant,
		Diri
	}
	#endregion

	#region serialized private fields
	// UI labels
	[SerializeField]
	private		UILabel					m_characterNameLabel		= null;
	
	[SerializeField]
	private		UILabel					m_textLabel					= null;
	
	// Characters
	[SerializeField]
	private		GameObject[]			m_characters				= null;
	
	// Animation
	[SerializeField]
	private		Animation				m_anim						= null;
	
	[SerializeField]
	private		string					m_animShowLeft				= null;
	
	[SerializeField]
	private		string					m_animHideLeft				= null;
	
	[SerializeField]
	private		string					m_animShowRight				= null;
	
	[SerializeField]
	private		string					m_animHideRight				= null;
	#endregion

	#region private members
	private		InterventionSequence	m_interventionSeq			= null;

	private		InterventionDef			m_currentIntervention		= null;

	/// <summary>
	/// Index of the message shown from the current intervention; StartDialog resets it to 0 and
	/// OnClick advances it.
	/// </summary>
	private		int						m_messageIndex				= 0;

	private		bool					m_isShowCharacter			= false;

	private		bool					m_isHideCharacter			= false;
	#endregion

	#region SGScene
	public override void OnEnable()
	{
		base.OnEnable();

		// Hide characters
		for (int i = 0; i < m_characters.Length; i++)
		{
			m_characters[i].SetActive(false);
		}

		// Reset vars
		m_interventionSeq				= null;
		m_currentIntervention			= null;
		m_isHideCharacter				= false;
		m_messageIndex					= 0;
	}

	public override void OnSet(object data)
	{
		base.OnSet(data);

		if (data == null)
		{
			return;
		}

		// Start talking
		m_interventionSeq				= (InterventionSequence)data;
		m_currentIntervention			= m_interventionSeq.GetCurrentIntervention().GetDefinition();
		StartDialog();

		// Show characters
		m_isShowCharacter				= true;

		string title					= m_currentIntervention.GetTitle();
		// Adonia and Peasant enter from the left, and any other title, Diri included, enters from
		// the right; Update and OnClick repeat this rule.
		if (title == ECharacter.Adonia.ToString() || title == ECharacter.Peasant.ToString())
		{
			m_anim.Play(m_animShowLeft);
		}
		else
		{
			m_anim.Play(m_animShowRight);
		}
	}

	public override void OnShow()
	{
		base.OnShow();
	}

	public override void OnHide()
	{
		base.OnHide();
		
		// Resume game
		Game game						= Game.GetInstance();
		if (game != null)
		{
			Game.GetInstance().ResumeGame();
		}
	}
	#endregion

	#region MonoBehaviour
	private void Update()
	{
		// Showing character
		if (m_isShowCharacter)
		{
			// The pause waits until the slide-in animation has ended, so the game keeps running
			// while it plays.
			if (!m_anim.isPlaying)
			{
				Game game				= Game.GetInstance();
				if (game != null)
				{
					Game.GetInstance().PauseGame(null);
				}

				m_isShowCharacter		= false;
			}
		}
		// Hiding character
		else if (m_isHideCharacter)
		{
			if (!m_anim.isPlaying)
			{
				// Check if there is another intervention
				Intervention nextIntervention
										= m_interventionSeq.GetCurrentIntervention();

				// OnClick has already called SetNextIntervention, so this is the following
				// intervention; a null result closes the dialog.
				if (nextIntervention != null)
				{
					m_currentIntervention
										= nextIntervention.GetDefinition();
					StartDialog();

					string title		= m_currentIntervention.GetTitle();
					if (title == "Adonia" || title == "Peasant")
					{
						m_anim.Play(m_animShowLeft);
					}
					else
					{
						m_anim.Play(m_animShowRight);
					}

					m_isShowCharacter	= true;
				}
				else
				{
					GameSceneManager.GetInstance().CloseDialog(null);
				}
				
				m_isHideCharacter		= false;
			}
		}
	}
	#endregion

	#region public methods
	public void OnClick()
	{
		// Clicks are ignored while the slide-out plays, so a second click cannot end the same
		// intervention again.
		if (m_isHideCharacter)
		{
			return;
		}

		// Example: with 3 messages, the first two clicks move the index to 1 and 2 and show those
		// messages, and the third click makes it 3, which ends the intervention.
		m_messageIndex++;
		
		// If there is another message to talk
		if (m_messageIndex < m_currentIntervention.GetMessagesCount())
		{
			m_textLabel.text			= m_currentIntervention.GetMessage(m_messageIndex);
		}
		// If it's the end of the dialog
		else
		{
			// The current intervention is ended before advancing, because after
			// SetNextIntervention GetCurrentIntervention refers to the next one.
			m_interventionSeq.GetCurrentIntervention().EndIntervention();
			m_interventionSeq.SetNextIntervention();

			// Resume game
			Game game					= Game.GetInstance();
			if (game != null)
			{
				Game.GetInstance().ResumeGame();
			}
			
			string title				= m_currentIntervention.GetTitle();
			if (title == "Adonia" || title == "Peasant")
			{
				m_anim.Play(m_animHideLeft);
			}
			else
			{
				m_anim.Play(m_animHideRight);
			}

			m_isHideCharacter			= true;
		}
	}
	#endregion

	#region private methods
	/// <summary>
	/// Fills in the name and first message, shows only the speaker's portrait (none if the title
	/// matches no known character) and restarts the message index.
	/// </summary>
	private void StartDialog()
	{
		string characterName			= m_currentIntervention.GetTitle();
		m_characterNameLabel.text		= characterName;
		m_textLabel.text				= m_currentIntervention.GetMessage(0);

		// Hide all
		for (int i = 0; i < m_characters.Length; i++)
		{
			m_characters[i].SetActive(false);
		}

		if (characterName == ECharacter.Adonia.ToString())
		{
			m_characters[0].SetActive(true);
		}
		else if (characterName == ECharacter.Peasant.ToString())
		{
			m_characters[1].SetActive(true);
		}
		else if (characterName == ECharacter.Diri.ToString())
		{
			m_characters[2].SetActive(true);
		}

		m_messageIndex					= 0;
	}
	#endregion
}
