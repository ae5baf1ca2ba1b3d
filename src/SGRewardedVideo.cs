using UnityEngine;

public class SGRewardedVideo : MonoBehaviour
{
    [SerializeField]
    private string m_adUnitIdAndroid = string.Empty;
    
    [SerializeField]
    private string m_adUnitIdIOS = string.Empty;

    private string m_adUnitId;

    private bool m_isInitialised = false;

    private EventDelegate m_onReceiveReward;
    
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
    /// Each handler added here is removed in OnDisable, so a disabled object gets no SDK callbacks.
    /// </summary>
    void OnEnable()
    {
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
    }

    void OnDisable()
    {
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }

    public void Initialise()
    {
        // Stays false until the success callback, so calls made before then send init again.
        if ( m_isInitialised )
        {
            return;
        }
        // Requires SGAdvertising on the same GameObject for the user ID.
        SGAdvertising advert = GetComponent<SGAdvertising>();
        Supersonic.Agent.initRewardedVideo( m_adUnitId, advert.GetUserID() );
    }

    public void Load()
    {
        // this doesn't do anything in this plugin
    }

    public void Show()
    {
        SGDebug.Log( "SGRewardedVideo:Show, Showing rewarded video." );

        Supersonic.Agent.showRewardedVideo();
    }

    void RewardedVideoInitSuccessEvent()
    {
        SGDebug.Log( "SGRewardedVideo:RewardedVideoInitSuccessEvent" );
        m_isInitialised = true;
    }
    
    void RewardedVideoInitFailEvent( SupersonicError error ) 
    {
        SGDebug.Log( "SGRewardedVideo:RewardedVideoInitFailEvent Init rewarded video error " + error.getDescription() );
        // Cleared on failure so a later Initialise call retries.
        m_isInitialised = false;
    }
    
    void RewardedVideoAdOpenedEvent()
    {
        SGDebug.Log( "SGRewardedVideo:RewardedVideoAdOpenedEvent" );
    }
    
    void RewardedVideoAdClosedEvent()
    {
        SGDebug.Log( "SGRewardedVideo:RewardedVideoAdClosedEvent" );
    }
    
    void VideoStartEvent()
    {
        SGDebug.Log( "SGRewardedVideo:VideoStartEvent" );
    }
    
    void VideoEndEvent()
    {
        SGDebug.Log( "SGRewardedVideo:VideoEndEvent" );
    }
    
    void RewardedVideoAdRewardedEvent( SupersonicPlacement placement )
    {
        SGDebug.Log( "SGRewardedVideo:RewardedVideoAdRewardedEvent" );
        // The callback runs at most once; clearing it means a further reward event pays nothing
        // until SetOnReceiveReward is called again.
        if ( m_onReceiveReward != null )
        {
            m_onReceiveReward.Execute();
            m_onReceiveReward = null;
        }
    }

    public void SetOnReceiveReward( EventDelegate onReceiveReward )
    {
        // Replaces any callback not yet paid out.
        m_onReceiveReward = onReceiveReward;
    }

    public bool IsAvailable()
    {
        bool available = Supersonic.Agent.isRewardedVideoAvailable();
        // Reports unavailable when offline, even if the SDK says a video is ready.
        if ( Application.internetReachability == NetworkReachability.NotReachable )
        {
            available = false;
        }
        SGDebug.Log( "SGRewardedVideo:IsAvailable: " + available );
        return available;
    }

    public bool IsInitialised()
    {
        return m_isInitialised;
    }
}
