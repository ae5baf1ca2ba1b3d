// Stand-in for NGUI's UIProgressBar (no rendering): a 0..1 value with change and drag-finished callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A bar showing a value from 0 to 1; base of sliders and scroll bars.</summary>
public class UIProgressBar : UIRect
{
	/// <summary>The bar whose callbacks are running, or null.</summary>
	public static UIProgressBar current;

	/// <summary>Run when value changes.</summary>
	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>Run when a finger lets go of the bar (see FinishDrag).</summary>
	public List<EventDelegate> onDragFinish = new List<EventDelegate>();

	[SerializeField]
	private float m_value = 1f;

	/// <summary>The value, clamped to 0..1; a change runs onChange with current set to this bar.</summary>
	public float value
	{
		get { return m_value; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (clamped == m_value)
			{
				return;
			}

			m_value = clamped;
			Run(onChange);
		}
	}

	/// <summary>Redraws the bar from its value; nothing is drawn here.</summary>
	public void ForceUpdate()
	{
	}

	/// <summary>What letting go of a dragged bar does: runs onDragFinish with current set to this bar.</summary>
	public void FinishDrag()
	{
		Run(onDragFinish);
	}

	private void Run(List<EventDelegate> list)
	{
		UIProgressBar previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = previous;
		}
	}
}
