// Stand-in for NGUI's UIButton: keeps whether the button takes presses and what a press calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A pressable button.</summary>
public class UIButton : MonoBehaviour
{
	[SerializeField]
	private bool m_isEnabled = true;

	/// <summary>What a press of the button calls.</summary>
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Whether the button reacts to presses; false also while the component is disabled.</summary>
	public bool isEnabled
	{
		get { return enabled && m_isEnabled; }
		set { m_isEnabled = value; }
	}
}
