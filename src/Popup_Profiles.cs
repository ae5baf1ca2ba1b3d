/*
 * Lists the player's save profiles in a scrolling grid and lets the player play, create or delete
 * one. OnSet builds the panels from GameData and OnDisable destroys them; m_createdProfiles holds
 * every panel instance in between. Selecting a profile loads its save and enters the world scene.
 * Creating one closes this popup, sets UIScreen_MainMenu's creating-profile flag and opens
 * Popup_CreateNewProfile through the static Popup_Base callbacks. Deleting one goes through a
 * confirmation popup and then rebuilds the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class Popup_Profiles : Popup 
{
    [SerializeField]
    private GameObject m_profilesGrid;
    [SerializeField]
    private GameObject m_profileTemplate;
    [SerializeField]
    private GameObject m_newProfileTemplate;
    [SerializeField]
    private UIScrollBar m_scrollBar;
    [SerializeField]
    private UIScrollView m_scrollView;

    /// <summary>
    /// Every panel instantiated into the grid, whether a real profile or a new-profile placeholder.
    /// It is created in OnSet and emptied by DestroyProfilePanels.
    /// </summary>
    private List<GameObject> m_createdProfiles;

    /// <summary>
    /// Kept between DisplayDeleteWarning and DeleteProfile because the confirmation callback takes
    /// no arguments.
    /// </summary>
    private UIProfile m_profileToDelete;

    public SSCallBackDelegate       m_onDeactivate;

    public override void OnSet( object data )
    {
        base.OnSet( data );

        // Create the profile list if it is null
        if( m_createdProfiles == null ) 
        {
            m_createdProfiles = new List<GameObject>();
        }

        // Captures the inherited OnDeactive callback only when nothing is stored. GoBackToMainMenu
        // can then restore it, and clearing it there lets the next OnSet capture it again.
        if( m_onDeactivate == null )
        {
            m_onDeactivate = OnDeactive;
        }

        CreateProfilePanels();
      
        m_scrollBar.alpha = 0.0f;
    }

    public override void OnDisable()
    {
        base.OnDisable();

        DestroyProfilePanels();

        m_scrollBar.alpha = 0.0f;
    }

    public void GoBackToMainMenu()
    {
        // Replace deactive protocol to return back to main menu on closing popup
        if( OnDeactive == null )
        {
            OnDeactive = m_onDeactivate;
        }
        m_onDeactivate = null;

        UIScreen_MainMenu.SetIsCreatingProfile(false);
        SGSceneManager.GetInstance().ClosePopUp();
    }

    public void CreateNewProfile()
    {
        // While this flag is set, UIScreen_MainMenu.ShowButtons returns early, so the menu buttons
        // stay hidden as this popup closes and the create popup opens.
        UIScreen_MainMenu.SetIsCreatingProfile(true);

        SGSceneManager.GetInstance().ClosePopUp();

        // Confirming finishes creation and starts play; cancelling reopens this popup.
        Popup_Base.OnClickPositive = OnNewProfileCreated;
        Popup_Base.OnClickNegative = BackToProfiles;
        GameSceneManager.GetInstance().ShowPopUp("Popup_CreateNewProfile");
    }

    private void OnNewProfileCreated()
    {
        UIScreen_MainMenu.SetIsCreatingProfile(false);
        
        PlayGame();
    }

    private void PlayGame()
    {
        GameSceneManager sceneManager = GameSceneManager.GetInstance();
        sceneManager.HideMenu();
        sceneManager.ClosePopUp();
        sceneManager.GoToWorldScene();
    }

    public void DisplayDeleteWarning(UIProfile profile)
    {
        m_profileToDelete = profile;

        Popup_Base.OnClickPositive = DeleteProfile;
        Popup_Base.Title = "DELETE PROFILE";
        Popup_Base.Message = "Are you sure to delete this profile?";
        GameSceneManager.GetInstance().ShowPopUp("Popup_Simple");
    }

    private void DeleteProfile()
    {
        // Rebuilding right after the delete removes the deleted panel and recalculates how many
        // placeholders are needed.
        GameData.GetInstance().DeleteProfile(m_profileToDelete.GetProfileData());
        CreateProfilePanels();
    }

    public void BackToProfiles()
    {
        GameSceneManager.GetInstance().ShowPopUp("Popup_Profiles");
    }

    public void SelectProfile(UIProfile uiProfile)
    {
        GameData gameData = GameData.GetInstance();
        gameData.SelectProfile(uiProfile.GetProfileData());

        SGSceneManager.GetInstance().ClosePopUp();

        gameData.LoadGameSave();
        PlayGame();
    }

    private void CreateProfilePanels()
    {
        UIGrid grid = m_profilesGrid.GetComponent<UIGrid>();

        DestroyProfilePanels();

        GameData gameData = GameData.GetInstance();
        m_scrollView.ResetPosition();

        for (int i = 0; i < gameData.GetProfilesCount(); ++i)
        {
            CreateProfilePanel(m_profileTemplate, i);
        }

        // Placeholders pad short lists. 0 profiles give 3 placeholders, 1 gives 2, and 2 or more
        // give 1, so 2 profiles show 3 panels and 5 show 6. Count equals the profile count here
        // because DestroyProfilePanels cleared the list first.
        int emptyCount = 0;
        if( m_createdProfiles.Count == 0 )
        {
            emptyCount = 3;
        }
        else if( m_createdProfiles.Count == 1 )
        {
            emptyCount = 2;
        }
        else if( m_createdProfiles.Count > 1 )
        {
            emptyCount = 1;
        }
        
        for (int i = 0; i < emptyCount; ++i)
        {
            CreateProfilePanel(m_newProfileTemplate);
        }

        // Recalculate profiles positions
        grid.Reposition();

        // Reset again after Reposition so the scroll view matches the bounds of the newly laid out
        // panels.
        m_scrollView.ResetPosition();
    }

    /// <summary>
    /// Panels made from the new-profile template get index -1. GameData is asked for a profile only
    /// when the instance has a UIProfile component. The local position set here holds only until
    /// the grid repositions its children.
    /// </summary>
    private void CreateProfilePanel(GameObject template, int profileDataIndex = -1 )
    {
        GameData gameData = GameData.GetInstance();

        GameObject newProfile = (GameObject)Instantiate(template);
        newProfile.transform.SetParent(m_profilesGrid.transform);
        newProfile.transform.localScale = Vector3.one;
        newProfile.transform.localPosition = Vector3.one;
        newProfile.gameObject.SetActive(true);

        UIProfile uiProfile = newProfile.GetComponent<UIProfile>();

        if (uiProfile != null)
        {
            GameDataProfile profileData = gameData.GetProfile(profileDataIndex);
            uiProfile.SetUp(profileData);

            // If this is the current profile, don't allow to delete it (can't delete currently in use profile)
            if( gameData.GetCurrentProfile().GetSaveFileName() == profileData.GetSaveFileName() )
            {
                uiProfile.ShowDeleteButton(false);
            }
        }

        m_createdProfiles.Add(newProfile.gameObject);
    }
    
    private void DestroyProfilePanels()
    {
        // The list is null when OnDisable runs before any OnSet has created it.
        if( m_createdProfiles != null )
        {
            for( int i = 0; i < m_createdProfiles.Count; ++i )
            {
                Destroy( m_createdProfiles[i] );
                m_createdProfiles[i] = null;
            }
            m_createdProfiles.Clear();
        }
    }
}
