/*
 * Main menu screen that animates its vignette and buttons and delays navigation until the hide
 * animations end. Play, Credits and Profiles store a callback in m_onButtonsHidden and start the
 * buttons hide clip. Update polls the Animation components each frame and runs that callback once
 * the clip stops. Closing the menu plays both hide clips; when both stop, it hides the menu and
 * sends OnExitMenu. The static creating-profile flag, set from Popup_Profiles, stops ShowButtons
 * from bringing the buttons back.
 */
using UnityEngine;
using com.ootii.Messages;

public class UIScreen_MainMenu : UIScreen
{
    [SerializeField]
    private Animation m_vignetteAnim;
    [SerializeField]
    private string m_vignetteAnimShow;
    [SerializeField]
    private string m_vignetteAnimHide;

    [SerializeField]
    private Animation m_buttonsAnim;
    [SerializeField]
    private string m_buttonsAnimShow;
    [SerializeField]
    private string m_buttonsAnimHide;

    [SerializeField]
    private GameObject m_vignetteContent;
    [SerializeField]
    private GameObject m_buttonsContent;
    [SerializeField]
    private GameObject m_profilesButton;

    private bool m_isHideButtons = false;
    private bool m_isCloseMenu = false;

    private static bool s_isCreatingProfile;

    private OnHidden m_onButtonsHidden;
    private OnHidden m_onMenuHidden;


    private delegate void OnHidden(); 
    public override void OnEnable()
    {
        base.OnEnable();

        if (GameData.GetInstance().GetProfilesCount() == 0)
        {
            m_profilesButton.SetActive(false);
        }
        else
        {
            m_profilesButton.SetActive(true);
        }

        // Clearing both flags drops any hide or close that was still pending when the screen was
        // last disabled.
        m_isCloseMenu = false;
        m_isHideButtons = false;

        m_vignetteAnim.Play(m_vignetteAnimShow);
        ShowButtons();

    }

    public override void OnDisable()
    {
        base.OnDisable();

    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    private void Update()
    {
        if (m_isHideButtons)
        {
            if (!m_buttonsAnim.isPlaying)
            {
                // The content is deactivated only after the hide clip stops, so the animation
                // plays in full.
                m_buttonsContent.SetActive(false);

                if (m_onButtonsHidden != null)
                {
                    m_onButtonsHidden();
                    m_onButtonsHidden = null;
                }

                m_isHideButtons = false;
            }
        }

        if (m_isCloseMenu)
        {
            // Waits for both clips, so the menu hides only after the vignette and the buttons have
            // both finished.
            if (!m_buttonsAnim.isPlaying && !m_vignetteAnim.isPlaying)
            {
                SGSceneManager.GetInstance().HideMenu();
                if (m_onMenuHidden != null)
                {
                    m_onMenuHidden();
                    m_onMenuHidden = null;
                }

                MessageDispatcher.SendMessage("OnExitMenu");

                m_isCloseMenu = false;
            }
        }
    }

    public void OnPressedPlay()
    {
        // Check if this is the first time the player has played the game.
        GameData gameData = GameData.GetInstance();

        // A first-time player must create a profile before playing; other players close the menu
        // straight away.
        if (gameData.IsFirstPlayer())
        {
            // Display the create new profile popup once the buttons have hid.
            m_onButtonsHidden = DisplayCreateNewProfile;
            HideButtons();
        }
        else
        {
            PlayGame();
        }
    }

    public void GoToCredits()
    {
        m_onButtonsHidden = DisplayCredits;
        HideButtons();
    }

    public void ShowProfiles()
    {
        m_onButtonsHidden = DisplayProfiles;
        HideButtons();
    }

    private void PlayGame()
    {
        CloseMenu();
    }

    private void HideButtons()
    {       
        m_buttonsAnim.Play(m_buttonsAnimHide);

        m_isHideButtons = true;
    }

    private void ShowButtons(SSController ctrl = null)
    {
        if (s_isCreatingProfile)
        {
            return;
        }

        // Reactivates content that Update turned off after a hide. Clearing m_isHideButtons stops
        // a pending hide from turning it off again once the show has started.
        m_buttonsContent.SetActive(true);
        m_buttonsAnim.Play(m_buttonsAnimShow);

        m_isHideButtons = false;
    }

    private void CloseMenu()
    {
        m_vignetteAnim.Play(m_vignetteAnimHide);
        m_buttonsAnim.Play(m_buttonsAnimHide);

        m_isCloseMenu = true;
    }

    private void DisplayCreateNewProfile()
    {
        // Cancelling brings the buttons back through a lambda that calls ShowButtons with no
        // controller; confirming closes the menu, as Play does.
        Popup_Base.OnClickNegative = () => ShowButtons();
        Popup_Base.OnClickPositive = PlayGame;
        GameSceneManager.GetInstance().ShowPopUp("Popup_CreateNewProfile");
    }

    private void DisplayCredits()
    {
        // ShowButtons is passed to ShowPopUp as its last argument so the buttons can be restored
        // after the popup. Popup_Profiles sets the creating-profile flag to stop that while a
        // profile is being created.
        GameSceneManager.GetInstance().ShowPopUp("UIScreen_Credits", null, null, ShowButtons);
    }

    private void DisplayProfiles()
    {
        GameSceneManager.GetInstance().ShowPopUp("Popup_Profiles", null, null, ShowButtons);
    }

    public static void SetIsCreatingProfile(bool isCreatingProfile)
    {
        s_isCreatingProfile = isCreatingProfile;
    }
}
