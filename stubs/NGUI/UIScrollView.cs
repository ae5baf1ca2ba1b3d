// Stand-in for NGUI's UIScrollView: the panel it scrolls, and a reset to the start of the scroll.
using UnityEngine;

/// <summary>A scrollable area, scrolled by moving its panel.</summary>
public class UIScrollView : MonoBehaviour
{
	private bool m_hasStart;
	private Vector3 m_startPosition;
	private Vector2 m_startClipOffset;

	/// <summary>The UIPanel on this object, or null.</summary>
	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	private void Awake()
	{
		RememberStart();
	}

	/// <summary>Scrolls back to where the view started: the panel's first position and clip offset.</summary>
	public void ResetPosition()
	{
		RememberStart();
		UIPanel clip = panel;
		if (clip == null)
		{
			return;
		}

		clip.cachedTransform.localPosition = m_startPosition;
		clip.clipOffset = m_startClipOffset;
	}

	private void RememberStart()
	{
		UIPanel clip = panel;
		if (m_hasStart || clip == null)
		{
			return;
		}

		m_hasStart = true;
		m_startPosition = clip.cachedTransform.localPosition;
		m_startClipOffset = clip.clipOffset;
	}
}
