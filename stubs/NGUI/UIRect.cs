// Stand-in for NGUI's UIRect (no rendering): keeps the alpha that the game sets.
using UnityEngine;

/// <summary>Base of the NGUI widgets: an object with an alpha.</summary>
public class UIRect : MonoBehaviour
{
	[SerializeField]
	private float m_alpha = 1f;

	/// <summary>Opacity from 0 to 1.</summary>
	public virtual float alpha
	{
		get { return m_alpha; }
		set { m_alpha = Mathf.Clamp01(value); }
	}
}
