// Stand-in for NGUI's UILabel (no rendering): keeps the text that the game sets.
using UnityEngine;

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	[SerializeField]
	private string m_text = "";

	/// <summary>The text shown; null is kept as an empty string.</summary>
	public string text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}
}
