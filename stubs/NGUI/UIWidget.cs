// Stand-in for NGUI's UIWidget (no rendering): keeps a color whose alpha is the widget's alpha.
using UnityEngine;

/// <summary>A drawable NGUI element; here it only keeps its tint.</summary>
public class UIWidget : UIRect
{
	[SerializeField]
	private Color m_color = Color.white;

	/// <summary>Tint of the widget; its a channel is the alpha.</summary>
	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	/// <summary>Opacity, stored in color.a.</summary>
	public override float alpha
	{
		get { return m_color.a; }
		set { m_color.a = Mathf.Clamp01(value); }
	}
}
