// Stand-in for NGUI's NGUITools: keeps the UI sound volume (no sound plays).
using UnityEngine;

/// <summary>NGUI helper statics.</summary>
public static class NGUITools
{
	private static float s_soundVolume = 1f;

	static NGUITools()
	{
		PlayerLoop.Resetting += () => s_soundVolume = 1f;
	}

	/// <summary>Volume of UI sounds, from 0 to 1.</summary>
	public static float soundVolume
	{
		get { return s_soundVolume; }
		set { s_soundVolume = value; }
	}
}
