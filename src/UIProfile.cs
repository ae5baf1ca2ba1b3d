/*
 * Shows one saved profile. SetUp stores the profile and fills the name, "Level N" and the
 * timestamp as day-month-year. ShowDeleteButton toggles the delete button, and GetProfileData
 * returns the stored profile.
 */
using UnityEngine;

public class UIProfile : MonoBehaviour {
    #region members
    [SerializeField]
	private UILabel m_playerName;
    [SerializeField]
    private UILabel m_playerLevel;
    [SerializeField]
    private UILabel m_timeStamp;
    [SerializeField]
    private UIButton m_deleteButton;

    private GameDataProfile m_profile;
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    public void SetUp(GameDataProfile profile) {
        m_profile = profile;
		m_playerName.text = profile.GetPlayerName ();
		m_playerLevel.text ="Level "+profile.GetPlayerLevel ();
        // Two-digit day and month, then the four-digit year, separated by dashes.
        m_timeStamp.text = string.Format( "{0:dd-MM-yyyy}", profile.GetTimeStamp() );
        // Every SetUp shows the delete button again, which undoes any earlier
        // ShowDeleteButton(false).
        m_deleteButton.gameObject.SetActive(true);
    }

    //--------------------------------------------------------------------------
    public void ShowDeleteButton(bool show) {
        m_deleteButton.gameObject.SetActive( show );
    }
    
    //--------------------------------------------------------------------------
    public GameDataProfile GetProfileData() {
        return m_profile;
    }
    #endregion
}
