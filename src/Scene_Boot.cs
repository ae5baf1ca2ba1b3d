using UnityEngine;
using Fabric.Crashlytics;

using CalveLor;

/// <summary>
/// Bootup scene. Display logo while loading
/// </summary>
public class Scene_Boot : SGScene
{
	#region serialized vars

	/// <summary>
	/// Logo
	/// </summary>
	[SerializeField]
	private GameObject			m_logo						= null;

	/// <summary>
	/// Duration of the logo
	/// </summary>
	[SerializeField]
	private float				m_duration					= 1.5f;

	/// <summary>
	/// Duration of the fade in
	/// </summary>
	[SerializeField]
	private float				m_fadeInDuration			= 1.0f;

	/// <summary>
	/// Duration of the fade out
	/// </summary>
	[SerializeField]
	private float				m_fadeOutDuration			= 1.0f;

	#endregion

	#region private vars

	/// <summary>
	/// For the fade animation
	/// </summary>
	private TweenAlpha			m_logoTween					= null;

	#endregion

	#region SGScene

	/// <summary>
	/// Crashlytics debug mode follows the build type and is set before the base scene starts.
	/// </summary>
	public override void Awake()
	{
		if (SGDebug.IsDebugBuild())
		{
			Crashlytics.SetDebugMode(true);
		}
		else
		{
			Crashlytics.SetDebugMode(false);
		}

		base.Awake();
	}

	/// <summary>
	/// Puts the logo back to invisible and arms the fade-in, so a re-enabled boot scene replays
	/// from the start.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();
	
		// Get tween component
		if (m_logoTween == null)
		{
			m_logoTween					= m_logo.GetComponent<TweenAlpha>();
		}

		// Reset everything
		var sprite						= m_logo.GetComponent<UISprite>();
		sprite.alpha					= 0.0f;
		m_logo.SetActive(false);

		// Hide
		m_logoTween.enabled				= false;

		// Fade in
		m_logoTween.from				= 0.0f;
		m_logoTween.to					= 1.0f;
		m_logoTween.duration			= m_fadeInDuration;
		// The fade-in waits a fixed 1.5 seconds, not m_duration, which only delays the fade-out.
		m_logoTween.delay				= 1.5f;
		m_logoTween.ResetToBeginning();
		// The fade-in handler rewires this same tween for the fade-out, so one component drives
		// both steps.
		m_logoTween.SetOnFinished(new EventDelegate(OnLogoTweenIntroFinished));
	}

	/// <summary>
	/// Playback starts only on show, after OnEnable has set the tween up.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow ();

		m_logo.SetActive(true);
		m_logoTween.enabled				= true;
		m_logoTween.PlayForward();
	}

	#endregion

	#region private methods

	/// <summary>
	/// Called when the intro of fade animation is done
	/// </summary>
	private void OnLogoTweenIntroFinished()
	{
		// Fade out
		m_logoTween.from				= 1.0f;
		// With the defaults the logo takes 1.5s delay, 1s in, 1.5s hold and 1s out, so about 5
		// seconds before the main menu loads.
		m_logoTween.to					= 0.0f;
		m_logoTween.duration			= m_fadeOutDuration;
		m_logoTween.delay				= m_duration;
		// ResetToBeginning is needed because the tween ended at its end value and would not replay
		// otherwise.
		m_logoTween.ResetToBeginning();
		m_logoTween.PlayForward();
		// Replaces the fade-in callback so the next finish loads the main menu instead of starting
		// another fade-out.
		m_logoTween.SetOnFinished(new EventDelegate(OnLogoTweenOutroFinished));
	}
	
	/// <summary>
	/// Called when the outro of fade animation is done
	/// </summary>
	private void OnLogoTweenOutroFinished()
	{
		// Hide
		m_logoTween.enabled				= false;
		m_logo.SetActive(false);

		// The scene loads the main menu only after the fade-out ends.
		GameSceneManager.GetInstance().LoadMainMenu();
	}

	#endregion
}
