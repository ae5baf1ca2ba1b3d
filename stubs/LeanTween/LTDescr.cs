// Stand-in for LeanTween's LTDescr: one value tween and its callbacks, set by chained calls.
using System;
using UnityEngine;

/// <summary>
/// One value tween: its owner, range, time, progress and callbacks. LeanTween ticks it; the setters return it
/// so that calls chain.
/// </summary>
public class LTDescr
{
	internal GameObject m_gameObject;
	internal bool m_hasObject;
	internal float m_from;
	internal float m_to;
	internal float m_time;
	internal float m_elapsed;
	internal bool m_ignoreTimeScale;
	internal bool m_done;
	internal Action<float> m_onUpdate;
	internal Action m_onComplete;

	internal LTDescr(GameObject gameObject, float from, float to, float time)
	{
		m_gameObject = gameObject;
		m_hasObject = !ReferenceEquals(gameObject, null);
		m_from = from;
		m_to = to;
		m_time = time;
	}

	/// <summary>Sets the callback that gets the tweened value each frame (and the end value last).</summary>
	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		m_onUpdate = onUpdate;
		return this;
	}

	/// <summary>Sets the callback that runs once when the tween reaches its end.</summary>
	public LTDescr setOnComplete(Action onComplete)
	{
		m_onComplete = onComplete;
		return this;
	}

	/// <summary>With true the tween runs on unscaled time, so it goes on while the game is paused.</summary>
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
	{
		m_ignoreTimeScale = useUnScaledTime;
		return this;
	}
}
