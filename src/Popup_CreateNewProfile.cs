/*
 * Profile-name popup: on enable the input is filled with a default name, on show it takes focus,
 * and CreateNewProfile passes the name label's text to GameData.
 */
using UnityEngine;

using CalveLor;

public class Popup_CreateNewProfile : Popup_Base
{
	#region serialized vars
	[SerializeField]
	private UILabel			m_playerNameLabel		= null;

	[SerializeField]
	private UIInput			m_input					= null;
	#endregion

	public override void OnEnable()
	{
		base.OnEnable();

		m_input.defaultText				= "Agorai";
		m_input.value					= "Agorai";
	}

	public override void OnShow()
	{
		base.OnShow();

		m_input.isSelected				= true;
	}

	public void CreateNewProfile()
	{
		GameData myGameData		= GameData.GetInstance();
		myGameData.CreateNewProfile(m_playerNameLabel.text);
	}
}
