// Stand-in for Unity's small enums and constants: RuntimePlatform, NetworkReachability, TouchPhase, AnimationCullingType, SleepTimeout.
namespace UnityEngine
{
	/// <summary>The platform the player runs on (Unity's values).</summary>
	public enum RuntimePlatform
	{
		/// <summary>Editor on macOS.</summary>
		OSXEditor = 0,
		/// <summary>Player on macOS.</summary>
		OSXPlayer = 1,
		/// <summary>Player on Windows.</summary>
		WindowsPlayer = 2,
		/// <summary>Editor on Windows.</summary>
		WindowsEditor = 7,
		/// <summary>Player on iPhone.</summary>
		IPhonePlayer = 8,
		/// <summary>Player on Android.</summary>
		Android = 11,
		/// <summary>Player on Linux.</summary>
		LinuxPlayer = 13,
	}

	/// <summary>How the device reaches the internet.</summary>
	public enum NetworkReachability
	{
		/// <summary>No connection.</summary>
		NotReachable = 0,
		/// <summary>Through the mobile carrier.</summary>
		ReachableViaCarrierDataNetwork = 1,
		/// <summary>Through WiFi or cable.</summary>
		ReachableViaLocalAreaNetwork = 2,
	}

	/// <summary>Stage of a finger touch.</summary>
	public enum TouchPhase
	{
		/// <summary>The finger touched the screen.</summary>
		Began = 0,
		/// <summary>The finger moved.</summary>
		Moved = 1,
		/// <summary>The finger is down and did not move.</summary>
		Stationary = 2,
		/// <summary>The finger was lifted.</summary>
		Ended = 3,
		/// <summary>The system cancelled the touch.</summary>
		Canceled = 4,
	}

	/// <summary>When an Animation is updated.</summary>
	public enum AnimationCullingType
	{
		/// <summary>Always, visible or not.</summary>
		AlwaysAnimate = 0,
		/// <summary>Only while its renderers are visible.</summary>
		BasedOnRenderers = 1,
	}

	/// <summary>
	/// Values for Screen.sleepTimeout.
	/// </summary>
	public sealed class SleepTimeout
	{
		/// <summary>The screen never dims.</summary>
		public const int NeverSleep = -1;
		/// <summary>The device's own setting.</summary>
		public const int SystemSetting = -2;
	}
}
