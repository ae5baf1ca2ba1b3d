/*
 * Loading screen that covers a scene change. It fades in, asks GameSceneManager to go to the
 * queued screen and waits until that screen is active. It then hides itself or waits for a click.
 * LoadScene and the static setters store the target, data and callbacks in static fields before
 * the screen is shown. OnEnable resets the fade and labels and starts the fade tween; when the
 * tween finishes, OnFadeTweenInFinished fires the loading-started callback and lets Update
 * proceed. OnDisable fires the deactive callback, resets the queued target and settings to their
 * defaults and sends OnLoadingScreenFinished.
 */
using UnityEngine;
using System.Collections;
using com.ootii.Messages;

public class UIScreen_Loading : SGScene 
{
    [SerializeField]
    private GameObject          m_fade;
    [SerializeField]
    private TweenAlpha          m_fadeTween;
    [SerializeField]
    private UILabel             m_tipLabel;
    [SerializeField]
    private UILabel             m_continueLabel;
    [SerializeField]
    private UILabel             m_loadingLabel;
    [SerializeField]
    private float               m_fadeDuration      = 0.5f;

    /// <summary>
    /// These are static so callers can set them before this screen instance is enabled.
    /// </summary>
    private static EventDelegate    s_onLoadingStarted;
    private static EventDelegate    s_onLoadingFinished;
    private static EventDelegate    s_onScreenDeactive;

    private GameSceneManager        m_sceneManager;

    private bool                    m_isFadeInFinished;

    private static bool             s_isShowTip         = true;
    private static bool             s_isClickToExit     = false;
    private static bool             s_isLoadScene       = false;
    private static bool             s_isSceneLoaded     = false;
    /// <summary>
    /// The queued target for Update; while it is null or empty, Update does nothing.
    /// </summary>
    private static string           s_sceneToLoad;
    private static Object           s_data;
    private static SSCallBackDelegate s_onSceneActive;
    private static SSCallBackDelegate s_onSceneDeactive;

    public override void OnEnable()
    {       
        // The overlay starts fully opaque with its tween disabled, so nothing shows through until
        // FadeIn runs.
        m_fadeTween.alpha = 1.0f;
        m_fade.SetActive( true );
        m_fadeTween.enabled = false;
        m_isFadeInFinished = false;
        s_isSceneLoaded = false;

        m_sceneManager = GameSceneManager.GetInstance();

        if( s_isShowTip )
        {
            m_tipLabel.gameObject.SetActive( true );

            TipsManager tipsManager = TipsManager.GetInstance();
            if( tipsManager != null )
            {
                m_tipLabel.text = tipsManager.GetRandomTip();
            }
        }
        else
        {
            m_tipLabel.gameObject.SetActive( false );
        }

        m_continueLabel.gameObject.SetActive( false );
        m_loadingLabel.gameObject.SetActive( true );

        // Fade into screen
        FadeIn();

        if( MasterAudio.Instance != null )
        {
            MasterAudio.StopPlaylist();
        }

        SGAdvertising ads = SGAdvertising.GetInstance();
        if( !ads.IsInitialised() )
        {
            ads.Initialise();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        // Execute on screen deactive callback if exist
        if( s_onScreenDeactive != null )
        {
            s_onScreenDeactive.Execute();
        }

        // Restoring defaults here means tip display and click-to-exit apply to one loading pass
        // only and must be set again before the next.
        s_isSceneLoaded = false;
        s_sceneToLoad = null;
        s_onLoadingStarted = null;
        s_onScreenDeactive = null;
        s_data = null;
        s_onSceneActive = null;
        s_onSceneDeactive = null;
        s_isShowTip = true;
        s_isClickToExit = false;
        s_isLoadScene = false;

        MessageDispatcher.SendMessage("OnLoadingScreenFinished");

       

    }

    private void Update()
    {
        if( m_isFadeInFinished && 
            !s_isSceneLoaded && 
            !string.IsNullOrEmpty(s_sceneToLoad))
        {
           // The first pass requests the screen once and clears s_isLoadScene; later frames poll
           // IsScreenActive. For LoadScene("X"), one frame after the fade calls GoToScreen. Once X
           // is active, the screen hides itself, or in click-to-exit mode shows the continue label
           // and waits for OnClickScreen.
           if( s_isLoadScene )
            {
                m_sceneManager.GoToScreen( s_sceneToLoad, s_data, s_onSceneActive, s_onSceneDeactive );
                s_isLoadScene = false;
			}
            else if( m_sceneManager.IsScreenActive( s_sceneToLoad ) )
            {
                if( !s_isClickToExit )
                {
                    m_sceneManager.HideLoadingScreen();
                }
                else
                {
                    m_continueLabel.gameObject.SetActive( true );
                    m_loadingLabel.gameObject.SetActive( false );
                }

                // Execute on loading finished callback if exist
                if( s_onLoadingFinished != null )
                {
                    s_onLoadingFinished.Execute();
                    s_onLoadingFinished = null;
                }

                // Setting this stops further polling and enables OnClickScreen.
                s_isSceneLoaded = true;
            }
        }
    }

    public static void LoadScene( string sceneID, Object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        s_sceneToLoad = sceneID;
        s_data = data;
        s_onSceneActive = onActive;
        s_onSceneDeactive = onDeactive;
        // Clearing the loaded flag and setting the request flag makes Update call GoToScreen once
        // the fade has finished.
        s_isSceneLoaded = false;
        s_isLoadScene = true;
    }

    // Callback passed by SGSceneManager::GoToScreen
    // Executed once the scene has shown (before start of the Show animation).
    public static void SetOnLoadingStarted( EventDelegate onLoadingStarted )
    {
        s_onLoadingStarted = onLoadingStarted;
    }

    // Callback passed by SGSceneManager::GoToScreen
    // Executed once the scene has finished loading (before end of Hide animation or "Click to continue" text).
    public static void SetOnLoadingFinished( EventDelegate onLoadingFinished )
    {
        s_onLoadingFinished = onLoadingFinished;
    }

    // Callback passed by SGSceneManager::GoToScreen
    // Executed once the loading screen has deactivated (just before OnDisable).
    public static void SetOnScreenDeactive( EventDelegate onScreenDeactive )
    {
        s_onScreenDeactive = onScreenDeactive;
    }

    // Sets whether the loading screen will show a random tip or not. (must be set before loading screen shows)
    // Default is true.
    public static void SetShowTip( bool isShowTip )
    {
        s_isShowTip = isShowTip;
    }

    // Sets whether the loading screen will exit after loading is finished (Hide animation) or "Click to continue" text is displayed. 
    // Default is false.
    public static void SetClickToExit( bool isClickToExit )
    {
        s_isClickToExit = isClickToExit;
    }

    public void OnClickScreen()
    {
        // Ignored until the target screen is active, and only in click-to-exit mode.
        if( s_isClickToExit && s_isSceneLoaded )
        {
            m_sceneManager.HideLoadingScreen();
        }
    }

    private void OnFadeTweenInFinished()
    {
        // Execute on loading started callback if exist
        if( s_onLoadingStarted != null )
        {
            s_onLoadingStarted.Execute();
            s_onLoadingStarted = null;
        }

        // Update waits on this flag, so the scene change is requested only after the overlay fade
        // completes.
        m_isFadeInFinished = true;
    }

    private void FadeIn()
    {
        // Fades the overlay from 1 to 0 over m_fadeDuration seconds after a 0.1 second delay.
        // ResetToBeginning makes the tween restart from 1 on every enable.
        m_fadeTween.from = 1.0f;
        m_fadeTween.to = 0.0f;
        m_fadeTween.duration = m_fadeDuration;
        m_fadeTween.delay = 0.1f;
        m_fadeTween.SetOnFinished(new EventDelegate(OnFadeTweenInFinished));
        m_fadeTween.enabled = true;
        m_fadeTween.ResetToBeginning();
        m_fadeTween.PlayForward();

        m_isFadeInFinished = false;
    }

    /// <summary>
    /// Waits the given number of seconds, then swaps the loading label for the continue label.
    /// </summary>
    private IEnumerator GoToScreenCoroutine( float delay )
    {
        yield return new WaitForSeconds( delay );
        
        m_loadingLabel.gameObject.SetActive( false );
        m_continueLabel.gameObject.SetActive( true );
    }
}
