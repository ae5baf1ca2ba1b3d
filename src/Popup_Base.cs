/*
 * Generic popup with a title, a message and one or two buttons, configured through static fields
 * before it opens. Pressing a button records which one was pressed and closes the popup. When the
 * popup is disabled, the statics are reset and the matching callback, if one was set, runs last.
 */
using UnityEngine;

public class Popup_Base : Popup
{
	#region types
	public delegate void		OnClick();
	#endregion

	#region serialized fields
	[SerializeField]
	protected UILabel			m_title						= null;

	[SerializeField]
	protected UILabel			m_message					= null;

	[SerializeField]
	protected UIButton			m_positiveButton			= null;
	
	[SerializeField]
	protected UIButton			m_negativeButton			= null;
	#endregion

	public static string		Title						= null;
	
	public static string		Message						= null;

	public static OnClick		OnClickPositive				= null;

	public static OnClick		OnClickNegative				= null;

	public static bool			SingleButton				= false;
	
	private bool				m_positiveButtonPressed		= false;
	
	private bool				m_negativeButtonPressed		= false;

	public override void OnEnable()
	{
		base.OnEnable();

		if (m_title != null && Title != null)
		{
			m_title.text = Title;
		}

		if (m_message != null && Message != null)
		{
			m_message.text = Message;
		}

		if (SingleButton)
		{
			m_negativeButton.gameObject.SetActive(false);
		}
		else
		{
			m_negativeButton.gameObject.SetActive(true);
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();

		// Callbacks are copied to locals and the statics cleared before either callback runs, so a
		// callback that opens another popup can set fresh statics without them being wiped
		// afterwards.
		OnClick dgPositive				= OnClickPositive;
		OnClick dgNegative				= OnClickNegative;
		OnClickPositive					= null;
		OnClickNegative					= null;
		Title							= null;
		Message							= null;
		SingleButton					= false;

		if (m_positiveButtonPressed && dgPositive != null)
		{
			dgPositive();
		}
		else if (m_negativeButtonPressed && dgNegative != null)
		{
			dgNegative();
		}

		dgPositive						= null;
		dgNegative						= null;
		m_positiveButtonPressed			= false;
		m_negativeButtonPressed			= false;
	}

	/// <summary>
	/// The pressed flag is set only when a positive callback exists, and the callback itself runs
	/// later in OnDisable, not here.
	/// </summary>
	public void PressPositiveButton()
	{
		if (OnClickPositive != null)
		{
			m_positiveButtonPressed		= true;
		}

		Close();
	}

	public void PressNegativeButton()
	{
		if (OnClickNegative != null)
		{
			m_negativeButtonPressed		= true;
		}

		Close();
	}
}
