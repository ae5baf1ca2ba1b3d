/*
 * Keeps one static instance that holds the rewarded-video and interstitial components, starts the
 * Supersonic agent, and forwards app pause and resume to it. The user ID is read once from the
 * device identifier and cached, and both ad components ask for it when they initialise.
 */
using UnityEngine;

public class SGAdvertising : MonoBehaviour
{
    [SerializeField]
    private SGRewardedVideo m_rewardedVideo;

    [SerializeField]
    private SGInterstitials m_interstitials;

    private static SGAdvertising s_instance;

    private string m_userID;

    private void Awake()
    {
        // Only the first instance becomes static and survives scene loads, but every instance
        // still caches an ID and starts the agent.
        if(s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad( this );
        }
        m_userID = GetUserID();
        Supersonic.Agent.start();
    }

    void OnApplicationPause(bool isPaused) {
        if(isPaused){
            Supersonic.Agent.onPause();
        }
        else{
            Supersonic.Agent.onResume();
        }
    }

    public void Initialise()
    {
        // Skips any component whose init success callback has already arrived.
        if ( !m_rewardedVideo.IsInitialised() )
        {
            m_rewardedVideo.Initialise();
        }

        if ( !m_interstitials.IsInitialised() )
        {
            m_interstitials.Initialise();
        }
    }

    /************************
     * Static functions
     ************************/
    public static SGRewardedVideo RewardedVideo { get { return s_instance.m_rewardedVideo; } }
    /// <summary>
    /// Both read s_instance, which is set by the first Awake.
    /// </summary>
    public static SGInterstitials Interstitials { get { return s_instance.m_interstitials; } }

    public string GetUserID()
    {
        if ( m_userID == null )
        {
            m_userID = SystemInfo.deviceUniqueIdentifier;
        }
        return m_userID;
    }

    public bool IsInitialised()
    {
        return m_rewardedVideo.IsInitialised() && m_interstitials.IsInitialised();
    }

    public static SGAdvertising GetInstance()
    {
        return s_instance;
    }
}
