using UnityEngine;

public class SGInterstitials : MonoBehaviour {

    [SerializeField]
    private string m_adUnitIdAndroid = string.Empty;

    [SerializeField]
    private string m_adUnitIdIOS = string.Empty;

    private bool m_isInitialised;

    private string m_adUnitId;

    /// <summary>
    /// m_adUnitId must be set before Initialise, which passes it to the SDK.
    /// </summary>
    void Start()
    {
        #if UNITY_IPHONE
        m_adUnitId = m_adUnitIdIOS;
        #else
        m_adUnitId = m_adUnitIdAndroid;
        #endif
        Initialise();
    }

    /// <summary>
    /// Handlers attach to static SDK events; each one added here is removed in OnDisable, so a
    /// disabled object gets no callbacks.
    /// </summary>
    void OnEnable()
    {
        SupersonicEvents.onInterstitialInitSuccessEvent += InterstitialInitSuccessEvent;
        SupersonicEvents.onInterstitialInitFailedEvent += InterstitialInitFailedEvent;
        SupersonicEvents.onInterstitialReadyEvent += InterstitialReadyEvent;
        SupersonicEvents.onInterstitialLoadFailedEvent += InterstitialLoadFailedEvent;
        SupersonicEvents.onInterstitialShowSuccessEvent += InterstitialShowSuccessEvent;
        SupersonicEvents.onInterstitialShowFailedEvent += InterstitialShowFailEvent;
        SupersonicEvents.onInterstitialClickEvent += InterstitialAdClickedEvent;
        SupersonicEvents.onInterstitialOpenEvent += InterstitialAdOpenedEvent;
        SupersonicEvents.onInterstitialCloseEvent += InterstitialAdClosedEvent;
    }

    void OnDisable()
    {
        SupersonicEvents.onInterstitialInitSuccessEvent -= InterstitialInitSuccessEvent;
        SupersonicEvents.onInterstitialInitFailedEvent -= InterstitialInitFailedEvent;
        SupersonicEvents.onInterstitialReadyEvent -= InterstitialReadyEvent;
        SupersonicEvents.onInterstitialLoadFailedEvent -= InterstitialLoadFailedEvent;
        SupersonicEvents.onInterstitialShowSuccessEvent -= InterstitialShowSuccessEvent;
        SupersonicEvents.onInterstitialShowFailedEvent -= InterstitialShowFailEvent;
        SupersonicEvents.onInterstitialClickEvent -= InterstitialAdClickedEvent;
        SupersonicEvents.onInterstitialOpenEvent -= InterstitialAdOpenedEvent;
        SupersonicEvents.onInterstitialCloseEvent -= InterstitialAdClosedEvent;
    }

    /// <summary>
    /// Requests an ad; readiness arrives through InterstitialReadyEvent, failure through
    /// InterstitialLoadFailedEvent.
    /// </summary>
    public void Load()
    {
        Supersonic.Agent.loadInterstitial();
    }

    public void Initialise()
    {
        // m_isInitialised turns true only in the success callback, so calls made before it arrives
        // send the init request again.
        if ( m_isInitialised )
        {
            return;
        }
        // Requires SGAdvertising on the same GameObject for the user ID.
        SGAdvertising advert = GetComponent<SGAdvertising>();
        Supersonic.Agent.initInterstitial( m_adUnitId, advert.GetUserID() );
    }

    public void Show()
    {
        SGDebug.Log( "SGInterstitials:Show Showing interstitial ad." );

        // Does not check IsAvailable itself.
        Supersonic.Agent.showInterstitial();
    }

    void InterstitialInitSuccessEvent()
    {
        SGDebug.Log( "SGInterstitials:InterstitialInitSuccessEvent" );
        m_isInitialised = true;
    }

    void InterstitialInitFailedEvent( SupersonicError error )
    {
        SGDebug.Log( "SGInterstitials:InterstitialInitFailEvent, code: " + error.getCode() + ", description : " + error.getDescription() );
        // Cleared on failure so a later Initialise call retries.
        m_isInitialised = false;
    }

    void InterstitialLoadFailedEvent( SupersonicError error )
    {
        SGDebug.Log( "SGInterstitials:InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription() );
    }

    void InterstitialReadyEvent()
    {
        SGDebug.Log( "SGInterstitials:InterstitialReadyEvent" );
    }
    
    void InterstitialShowSuccessEvent()
    {
        SGDebug.Log( "SGInterstitials:InterstitialShowSuccessEvent" );
    }
    
    void InterstitialShowFailEvent( SupersonicError error )
    {
        SGDebug.Log( "SGInterstitials:InterstitialShowFailEvent, code :  " + error.getCode() + ", description : " + error );
    }
    
    void InterstitialAdClickedEvent()
    {
        SGDebug.Log( "SGInterstitials:InterstitialAdClickedEvent" );
    }
    
    void InterstitialAdOpenedEvent()
    {
        SGDebug.Log( "SGInterstitials:InterstitialAdOpenedEvent" );
    }
    void InterstitialAdClosedEvent()
    {
        SGDebug.Log( "SGInterstitials:InterstitialAdClosedEvent" );
    }

    public bool IsAvailable()
    {
        // Asks the SDK on every call; no readiness state is kept here.
        bool available = Supersonic.Agent.isInterstitialReady();
        SGDebug.Log( "SGInterstitials:IsAvailable: " + available );
        return available;
    }

    public bool IsInitialised()
    {
        return m_isInitialised;
    }
}
