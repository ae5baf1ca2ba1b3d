/*
 * Serialized asset data for one intervention: an ID, a title, a message list, a target popup ID,
 * and a delay in seconds that the manager's display coroutine waits before opening the dialog.
 */
using UnityEngine;
using SG;

[System.Serializable]
public class InterventionDef : ScriptableObject
{
	[SerializeField] private string m_ID;
	[SerializeField] private string m_title;
	[SerializeField] private string[] m_messages;
	[SerializeField] private string m_popupID;
	[SerializeField] private float m_delay;

	public string GetID()
	{
		return m_ID;
	}

	public string GetTitle()
	{
		return m_title;
	}

	/// <summary>
	/// Returns null for an empty message list, whereas GetMessage(int) returns an empty string when
	/// the index is past the end.
	/// </summary>
	public string GetMessage()
	{
		if (m_messages.Length > 0)
		{
			return m_messages[0];
		}

		return null;
	}

	public string GetMessage(int index)
	{
		if (index >= m_messages.Length)
		{
			return string.Empty;
		}

		return m_messages[index];
	}

	public string[] GetMessages()
	{
		return m_messages;
	}

	public int GetMessagesCount()
	{
		return m_messages.Length;
	}

	public string GetPopupID()
	{
		return m_popupID;
	}

	public float GetDelay()
	{
		return m_delay;
	}
}
