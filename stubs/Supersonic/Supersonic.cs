// Stand-in for the Supersonic ads SDK entry point: no ad service; ads start, load and show at once and succeed.
using UnityEngine;

/// <summary>
/// The SDK's entry point: the one agent the game talks to, and a count of the interstitials shown.
/// </summary>
public static class Supersonic
{
	private static SupersonicIAgent s_agent;

	/// <summary>Interstitials shown since the start of the run (read by tests and checks).</summary>
	public static int InterstitialsShown { get; internal set; }

	static Supersonic()
	{
		PlayerLoop.Resetting += Clear;
	}

	/// <summary>The SDK agent, made on first use.</summary>
	public static SupersonicIAgent Agent
	{
		get
		{
			if (s_agent == null)
			{
				s_agent = new SupersonicIAgent();
			}
			return s_agent;
		}
	}

	/// <summary>Forgets the agent, the count and every event handler (a new run of the player).</summary>
	private static void Clear()
	{
		s_agent = null;
		InterstitialsShown = 0;
		SupersonicEvents.Clear();
	}
}
