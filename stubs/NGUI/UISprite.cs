// Stand-in for NGUI's UISprite (no rendering): keeps the sprite name and fill amount.
using UnityEngine;

/// <summary>A sprite widget.</summary>
public class UISprite : UIWidget
{
	[SerializeField]
	private string m_spriteName = "";

	[SerializeField]
	private float m_fillAmount = 1f;

	/// <summary>Name of the atlas sprite shown.</summary>
	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}

	/// <summary>How much of a filled sprite is drawn, from 0 to 1.</summary>
	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}
}
