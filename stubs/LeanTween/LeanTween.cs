// Stand-in for LeanTween's static API: value tweens kept in a list and ticked once a frame by the player loop.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs value tweens: each frame after LateUpdate every live tween moves from its start value to its end value
/// over its time and calls its update callback; once every tween of the frame has had its update, each one that
/// ended calls its complete callback once and is dropped.
/// </summary>
public static class LeanTween
{
	private static List<LTDescr> s_tweens = new List<LTDescr>();

	static LeanTween()
	{
		PlayerLoop.LateTick += Tick;
		PlayerLoop.Resetting += Clear;
	}

	/// <summary>Starts a tween of a float from <paramref name="from"/> to <paramref name="to"/> over
	/// <paramref name="time"/> seconds, owned by <paramref name="gameObject"/>.</summary>
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		LTDescr tween = new LTDescr(gameObject, from, to, time);
		s_tweens.Add(tween);
		return tween;
	}

	/// <summary>Stops the tweens of <paramref name="gameObject"/> without calling their complete callbacks.</summary>
	public static void cancel(GameObject gameObject)
	{
		for (int i = s_tweens.Count - 1; i >= 0; i--)
		{
			LTDescr tween = s_tweens[i];
			if (ReferenceEquals(tween.m_gameObject, gameObject))
			{
				tween.m_done = true;
				s_tweens.RemoveAt(i);
			}
		}
	}

	/// <summary>Stops every tween; with <paramref name="callComplete"/> each one's complete callback runs.</summary>
	public static void cancelAll(bool callComplete)
	{
		LTDescr[] tweens = s_tweens.ToArray();
		s_tweens.Clear();
		foreach (LTDescr tween in tweens)
		{
			tween.m_done = true;
		}
		if (!callComplete)
		{
			return;
		}
		foreach (LTDescr tween in tweens)
		{
			if (tween.m_onComplete != null)
			{
				tween.m_onComplete();
			}
		}
	}

	/// <summary>Advances every tween by one frame: first every live tween gets its update (its end value where its
	/// time is up), then the tweens that ended get their complete callbacks. Callbacks may start or cancel tweens, so
	/// this walks copies and skips the tweens cancelled during the walk.</summary>
	private static void Tick()
	{
		if (s_tweens.Count == 0)
		{
			return;
		}
		LTDescr[] tweens = s_tweens.ToArray();
		List<LTDescr> ended = new List<LTDescr>();
		foreach (LTDescr tween in tweens)
		{
			if (!tween.m_done && Step(tween))
			{
				ended.Add(tween);
			}
		}
		foreach (LTDescr tween in ended)
		{
			// A tween cancelled by an earlier callback of this frame gets no completion.
			if (tween.m_done)
			{
				continue;
			}
			Remove(tween);
			if (tween.m_onComplete != null)
			{
				tween.m_onComplete();
			}
		}
	}

	/// <summary>Moves one tween on by this frame's time and gives it its value; true when its time is up.</summary>
	private static bool Step(LTDescr tween)
	{
		// A tween whose object was destroyed is dropped without callbacks.
		if (tween.m_hasObject && tween.m_gameObject == null)
		{
			Remove(tween);
			return false;
		}

		tween.m_elapsed += tween.m_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float ratio = tween.m_time > 0.0f ? Mathf.Clamp01(tween.m_elapsed / tween.m_time) : 1.0f;
		if (tween.m_onUpdate != null)
		{
			tween.m_onUpdate(ratio < 1.0f ? tween.m_from + (tween.m_to - tween.m_from) * ratio : tween.m_to);
		}
		return ratio >= 1.0f;
	}

	private static void Remove(LTDescr tween)
	{
		tween.m_done = true;
		s_tweens.Remove(tween);
	}

	/// <summary>Drops every tween (a new run of the player).</summary>
	private static void Clear()
	{
		s_tweens.Clear();
	}
}
