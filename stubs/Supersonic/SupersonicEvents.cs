// Stand-in for the Supersonic ads SDK's static event hub: the 16 events the game listens to.
using System;

/// <summary>
/// The SDK's callbacks as static events. The agent raises them synchronously; each one is read when it is
/// raised, so a handler that unsubscribes others affects the rest of a sequence.
/// </summary>
public static class SupersonicEvents
{
	// The failure and click events are subscribed by the game but never raised by this stand-in (CS0414).
#pragma warning disable 0414
	/// <summary>Interstitials were initialised.</summary>
	public static event Action onInterstitialInitSuccessEvent;
	/// <summary>Interstitials failed to initialise (never raised here).</summary>
	public static event Action<SupersonicError> onInterstitialInitFailedEvent;
	/// <summary>An interstitial was loaded.</summary>
	public static event Action onInterstitialReadyEvent;
	/// <summary>An interstitial failed to load (never raised here).</summary>
	public static event Action<SupersonicError> onInterstitialLoadFailedEvent;
	/// <summary>An interstitial was shown.</summary>
	public static event Action onInterstitialShowSuccessEvent;
	/// <summary>An interstitial could not be shown (none loaded).</summary>
	public static event Action<SupersonicError> onInterstitialShowFailedEvent;
	/// <summary>The player tapped an interstitial (never raised here).</summary>
	public static event Action onInterstitialClickEvent;
	/// <summary>An interstitial opened.</summary>
	public static event Action onInterstitialOpenEvent;
	/// <summary>An interstitial closed.</summary>
	public static event Action onInterstitialCloseEvent;
	/// <summary>Rewarded videos were initialised.</summary>
	public static event Action onRewardedVideoInitSuccessEvent;
	/// <summary>Rewarded videos failed to initialise (never raised here).</summary>
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	/// <summary>A rewarded video opened.</summary>
	public static event Action onRewardedVideoAdOpenedEvent;
	/// <summary>A rewarded video earned its reward.</summary>
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	/// <summary>A rewarded video closed.</summary>
	public static event Action onRewardedVideoAdClosedEvent;
	/// <summary>A rewarded video started playing.</summary>
	public static event Action onVideoStartEvent;
	/// <summary>A rewarded video played to its end.</summary>
	public static event Action onVideoEndEvent;
#pragma warning restore 0414

	internal static void RaiseInterstitialInitSuccess()
	{
		if (onInterstitialInitSuccessEvent != null) onInterstitialInitSuccessEvent();
	}

	internal static void RaiseInterstitialReady()
	{
		if (onInterstitialReadyEvent != null) onInterstitialReadyEvent();
	}

	internal static void RaiseInterstitialShowFailed(SupersonicError error)
	{
		if (onInterstitialShowFailedEvent != null) onInterstitialShowFailedEvent(error);
	}

	/// <summary>An interstitial's whole showing: opened, shown, closed.</summary>
	internal static void RaiseInterstitialShown()
	{
		if (onInterstitialOpenEvent != null) onInterstitialOpenEvent();
		if (onInterstitialShowSuccessEvent != null) onInterstitialShowSuccessEvent();
		if (onInterstitialCloseEvent != null) onInterstitialCloseEvent();
	}

	internal static void RaiseRewardedVideoInitSuccess()
	{
		if (onRewardedVideoInitSuccessEvent != null) onRewardedVideoInitSuccessEvent();
	}

	/// <summary>A rewarded video's whole showing: opened, started, ended, rewarded, closed.</summary>
	internal static void RaiseRewardedVideoShown(SupersonicPlacement placement)
	{
		if (onRewardedVideoAdOpenedEvent != null) onRewardedVideoAdOpenedEvent();
		if (onVideoStartEvent != null) onVideoStartEvent();
		if (onVideoEndEvent != null) onVideoEndEvent();
		if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
		if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
	}

	/// <summary>Drops every handler: handlers of a finished run belong to destroyed objects.</summary>
	internal static void Clear()
	{
		onInterstitialInitSuccessEvent = null;
		onInterstitialInitFailedEvent = null;
		onInterstitialReadyEvent = null;
		onInterstitialLoadFailedEvent = null;
		onInterstitialShowSuccessEvent = null;
		onInterstitialShowFailedEvent = null;
		onInterstitialClickEvent = null;
		onInterstitialOpenEvent = null;
		onInterstitialCloseEvent = null;
		onRewardedVideoInitSuccessEvent = null;
		onRewardedVideoInitFailEvent = null;
		onRewardedVideoAdOpenedEvent = null;
		onRewardedVideoAdRewardedEvent = null;
		onRewardedVideoAdClosedEvent = null;
		onVideoStartEvent = null;
		onVideoEndEvent = null;
	}
}
