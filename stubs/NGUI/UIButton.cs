// Stand-in for NGUI's UIButton: keeps whether the button takes presses.
using UnityEngine;

/// <summary>A pressable button.</summary>
public class UIButton : MonoBehaviour
{
	[SerializeField]
	private bool m_isEnabled = true;

	/// <summary>Whether the button reacts to presses; false also while the component is disabled.</summary>
	public bool isEnabled
	{
		get { return enabled && m_isEnabled; }
		set { m_isEnabled = value; }
	}
}
