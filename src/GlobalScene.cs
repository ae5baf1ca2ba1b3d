using UnityEngine;

using CalveLor;

/// <summary>
/// Used to detect if the global scene exists, and should only be loaded once
/// </summary>
public class GlobalScene : SGScene
{
	/// <summary>
	/// Sets the flag before the base Awake runs.
	/// </summary>
	private void Awake()
	{
		s_globalLoaded = true;
		base.Awake();
	}
}
