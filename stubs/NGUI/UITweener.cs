// Stand-in for NGUI's UITweener: a component that runs a value from 0 to 1 over delay + duration and calls back at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tween components. While enabled, each Update advances its clock; after delay, the factor
/// moves by delta / duration and is passed to OnUpdate. A Once tween samples its end, disables itself
/// and runs onFinished once; Loop and PingPong tweens repeat and never finish.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	/// <summary>How the tween repeats.</summary>
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>Seconds to wait, from the start of a play, before the value moves.</summary>
	public float delay;

	/// <summary>Seconds from the start value to the end value.</summary>
	public float duration = 1f;

	/// <summary>Whether the tween repeats.</summary>
	public Style style = Style.Once;

	/// <summary>True: run on unscaled time; false: on Time.deltaTime.</summary>
	public bool ignoreTimeScale = true;

	/// <summary>Run once when a Once tween reaches its end.</summary>
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private bool m_started;
	private float m_clock;
	private float m_factor;
	private float m_direction = 1f;

	/// <summary>Where the tween stands, from 0 (start) to 1 (end).</summary>
	public float tweenFactor
	{
		get { return m_factor; }
		set { m_factor = Mathf.Clamp01(value); }
	}

	/// <summary>Runs when the component first updates; derived tweens may extend it.</summary>
	protected virtual void Start()
	{
	}

	private void OnDisable()
	{
		// Enabling again starts a new play from where the factor stands, delay included.
		m_started = false;
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!m_started)
		{
			m_started = true;
			m_clock = 0f;
		}

		m_clock += delta;
		float active = m_clock - delay;
		if (active <= 0f)
		{
			return;
		}

		float step = Mathf.Min(delta, active);
		m_factor += duration > 0f ? m_direction * step / duration : m_direction;

		if (style == Style.Once)
		{
			const float epsilon = 0.0001f;
			if ((m_direction > 0f && m_factor >= 1f - epsilon) || (m_direction < 0f && m_factor <= epsilon))
			{
				m_factor = m_direction > 0f ? 1f : 0f;
				Finish();
				return;
			}
		}
		else if (duration <= 0f)
		{
			m_factor = m_direction > 0f ? 1f : 0f;
		}
		else if (style == Style.Loop)
		{
			m_factor -= Mathf.Floor(m_factor);
		}
		else
		{
			while (m_factor > 1f || m_factor < 0f)
			{
				m_factor = m_factor > 1f ? 2f - m_factor : -m_factor;
				m_direction = -m_direction;
			}
		}

		Sample(m_factor, false);
	}

	private void Finish()
	{
		Sample(m_factor, true);
		enabled = false;

		// A callback may replace onFinished (SetOnFinished); the new list waits for the next finish.
		List<EventDelegate> finished = new List<EventDelegate>(onFinished ?? new List<EventDelegate>());
		EventDelegate.Execute(finished);
	}

	/// <summary>Applies the value at factor (0 = from, 1 = to).</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Sets the tweened property for factor.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays forward from the start.</summary>
	public void Play()
	{
		Play(true);
	}

	/// <summary>Enables the tween and plays it from the start of that direction, delay included.</summary>
	public void Play(bool forward)
	{
		m_direction = forward ? 1f : -1f;
		m_factor = forward ? 0f : 1f;
		m_started = false;
		enabled = true;
	}

	/// <summary>Plays from the start value to the end value.</summary>
	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>Plays from the end value back to the start value.</summary>
	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Puts the clock back to 0 and samples the start of the current direction; does not enable.</summary>
	public void ResetToBeginning()
	{
		m_started = false;
		m_factor = m_direction < 0f ? 1f : 0f;
		Sample(m_factor, false);
	}

	/// <summary>Replaces the finish callbacks with this one.</summary>
	public void SetOnFinished(EventDelegate del)
	{
		onFinished = new List<EventDelegate>();
		onFinished.Add(del);
	}

	/// <summary>Sets the start value to the current value of the property.</summary>
	public virtual void SetStartToCurrentValue()
	{
	}

	/// <summary>Sets the end value to the current value of the property.</summary>
	public virtual void SetEndToCurrentValue()
	{
	}

	/// <summary>Gets or adds a T on go, resets it to a forward Once play of that duration, and enables it.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}

		UITweener tween = comp;
		tween.m_started = false;
		tween.m_factor = 0f;
		tween.m_direction = 1f;
		tween.style = Style.Once;
		tween.duration = duration;
		tween.enabled = true;
		return comp;
	}
}
