// Stand-in for the Supersonic ads SDK agent: answers at once, raising the SDK's success events synchronously.
/// <summary>
/// The SDK agent: keeps whether an interstitial is loaded and whether rewarded videos are available, and raises
/// the SupersonicEvents that a real SDK would raise later, at once.
/// </summary>
public class SupersonicIAgent
{
	private bool m_isInterstitialReady;
	private bool m_isRewardedVideoAvailable;

	internal SupersonicIAgent()
	{
	}

	/// <summary>Starts the SDK (nothing to start here).</summary>
	public void start()
	{
	}

	/// <summary>The app was paused (nothing to do here).</summary>
	public void onPause()
	{
	}

	/// <summary>The app was resumed (nothing to do here).</summary>
	public void onResume()
	{
	}

	/// <summary>Initialises interstitials: succeeds at once.</summary>
	public void initInterstitial(string appKey, string userId)
	{
		SupersonicEvents.RaiseInterstitialInitSuccess();
	}

	/// <summary>Loads an interstitial: it is ready at once.</summary>
	public void loadInterstitial()
	{
		m_isInterstitialReady = true;
		SupersonicEvents.RaiseInterstitialReady();
	}

	/// <summary>Shows the loaded interstitial (opened, shown, closed, then no longer ready); with none loaded,
	/// reports a show failure.</summary>
	public void showInterstitial()
	{
		if (!m_isInterstitialReady)
		{
			SupersonicEvents.RaiseInterstitialShowFailed(new SupersonicError(1, "No interstitial is loaded."));
			return;
		}
		m_isInterstitialReady = false;
		Supersonic.InterstitialsShown++;
		// What the player sees of the full-screen ad.
		UnityEngine.Debug.Log("Supersonic: interstitial ad shown");
		SupersonicEvents.RaiseInterstitialShown();
	}

	/// <summary>Whether an interstitial is loaded and not yet shown.</summary>
	public bool isInterstitialReady()
	{
		return m_isInterstitialReady;
	}

	/// <summary>Initialises rewarded videos: succeeds at once, and videos are available from then on.</summary>
	public void initRewardedVideo(string appKey, string userId)
	{
		m_isRewardedVideoAvailable = true;
		SupersonicEvents.RaiseRewardedVideoInitSuccess();
	}

	/// <summary>Plays a rewarded video to the end (opened, started, ended, rewarded, closed); nothing happens
	/// before rewarded videos were initialised.</summary>
	public void showRewardedVideo()
	{
		if (!m_isRewardedVideoAvailable)
		{
			return;
		}
		SupersonicEvents.RaiseRewardedVideoShown(new SupersonicPlacement());
	}

	/// <summary>Whether a rewarded video can be shown.</summary>
	public bool isRewardedVideoAvailable()
	{
		return m_isRewardedVideoAvailable;
	}
}
