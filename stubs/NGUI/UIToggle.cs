// Stand-in for NGUI's UIToggle (no rendering): keeps its on/off state.
using UnityEngine;

/// <summary>A check box or tab that is on or off.</summary>
public class UIToggle : MonoBehaviour
{
	[SerializeField]
	private bool m_value;

	/// <summary>Whether the toggle is on.</summary>
	public bool value
	{
		get { return m_value; }
		set { Set(value); }
	}

	/// <summary>Turns the toggle on or off.</summary>
	public void Set(bool state)
	{
		m_value = state;
	}
}
