using UnityEngine;

/// <summary>
/// Music and effects volume sliders with mute toggles, kept in step with GameSettings.
/// </summary>
public class Popup_Settings : Popup 
{
    [SerializeField]
    private GameObject m_musicOn;
    [SerializeField]
    private GameObject m_musicOff;
    [SerializeField]
    private GameObject m_sfxOn;
    [SerializeField]
    private GameObject m_sfxOff;

    [SerializeField]
    private UISlider m_musicSlider;
    [SerializeField]
    private UISlider m_sfxSlider;

    private bool m_isInitialised;
    private bool m_isMusicTogglePressed;
    private bool m_isSfxTogglePressed;

    /// <summary>
    /// Sliders show 0 while muted, but the stored volume stays so that unmuting can restore it.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        if (GameSettings.IsMusicMuted())
        {
            m_musicSlider.value = 0.0f;
        }
        else
        {
            m_musicSlider.value = GameSettings.GetMusicVolume();
        }

        if (GameSettings.IsSfxMuted())
        {
            m_sfxSlider.value = 0.0f;
        }
        else
        {
            m_sfxSlider.value = GameSettings.GetSfxVolume();
        }

        // A stored volume of exactly 0 counts as muted, so the toggle icon and the slider agree.
        if( GameSettings.GetMusicVolume() == 0.0f )
        {
            GameSettings.SetMusicMuted(true);
        }

        if( GameSettings.GetSfxVolume() == 0.0f )
        {
            GameSettings.SetSfxMuted(true);
        }

        DisplayMusicMuted(GameSettings.IsMusicMuted());
        DisplaySfxMuted(GameSettings.IsSfxMuted());

        // Slider change events are ignored until OnShow sets this flag, so the values set above do
        // not write back into GameSettings.
        m_isInitialised = false;
        m_isMusicTogglePressed = false;
        m_isSfxTogglePressed = false;
    }

    public override void OnHide()
    {
        base.OnHide();

        // The next OnEnable sets the sliders before OnShow, and those changes must not be stored.
        m_isInitialised = false;
    }

    public override void OnShow()
    {
        base.OnShow();

        m_isInitialised = true;
    }

    /// <summary>
    /// Until the popup is shown, the sliders are forced to redraw the values set in OnEnable.
    /// </summary>
    private void Update()
    {
        if (!m_isInitialised)
        {
            m_musicSlider.ForceUpdate();
            m_sfxSlider.ForceUpdate();
        }
    }

    // Occurs when the player presses the toggle music button.
    public void ToggleMusic()
    {
        // We don't want to set the music volume here so set a flag
        m_isMusicTogglePressed = true;

        if (GameSettings.IsMusicMuted())
        {
            // Set sound to previous volume
            if( GameSettings.GetMusicVolume() <= 0.0f )
            {
                GameSettings.SetMusicVolume(1.0f);
            }
            m_musicSlider.value = GameSettings.GetMusicVolume();
        }
        else
        {
            // Mute sounds
            m_musicSlider.value = 0.0f;
        }

        // The icon and flag are flipped last because the branches above read the old mute state.
        DisplayMusicMuted(!GameSettings.IsMusicMuted());
        GameSettings.SetMusicMuted(!GameSettings.IsMusicMuted());
    }

    // Occurs when the player presses the toggle sfx button.
    public void ToggleSfx()
    {
        // We don't want to set the sfx volume here so set a flag
        m_isSfxTogglePressed = true;

        if (GameSettings.IsSfxMuted())
        {
            // Set sound to previous volume
            if( GameSettings.GetSfxVolume() <= 0.0f )
            {
                GameSettings.SetSfxVolume(1.0f);
            }

            m_sfxSlider.value = GameSettings.GetSfxVolume();
        }
        else
        {
            // Mute sounds
            m_sfxSlider.value = 0.0f;
        }

        DisplaySfxMuted(!GameSettings.IsSfxMuted());
        GameSettings.SetSfxMuted(!GameSettings.IsSfxMuted());
    }

    // Occurs once the player has finished adjusting the slider.
    public void OnMusicSliderDragFinished()
    {

    }

    // Occurs when the player adjusts the slider.
    public void OnMusicSliderValueChange()
    {
        if (!m_isInitialised)
        {
            return;
        }

        if (m_isMusicTogglePressed)
        {
            m_isMusicTogglePressed = false;
            return;
        }

        // Rounds to whole percent so a value below 0.005 counts as muted; for example 0.004 × 100
        // rounds to 0.
        int soundVolume = Mathf.RoundToInt(m_musicSlider.value * 100.0f);

        // Check if the slider is muted
        if (soundVolume > 0)
        {
            DisplayMusicMuted(false);
            GameSettings.SetMusicMuted(false);
        }
        else
        {
            DisplayMusicMuted(true);
            GameSettings.SetMusicMuted(true);
        }

        GameSettings.SetMusicVolume(m_musicSlider.value);
    }

    // Occurs once the player has finished adjusting the slider.
    public void OnSfxSliderDragFinished()
    {

    }

    // Occurs when the player adjusts the slider.
    public void OnSfxSliderValueChange()
    {
        if (!m_isInitialised)
        {
            return;
        }

        if (m_isSfxTogglePressed)
        {
            m_isSfxTogglePressed = false;
            return;
        }

        // Same rule as music: the volume counts as muted when it rounds to 0 percent.
        int soundVolume = Mathf.RoundToInt(m_sfxSlider.value * 100.0f);

        // Check if the slider is muted
        if (soundVolume > 0)
        {
            DisplaySfxMuted(false);
            GameSettings.SetSfxMuted(false);
        }
        else
        {
            DisplaySfxMuted(true);
            GameSettings.SetSfxMuted(true);
        }

        GameSettings.SetSfxVolume(m_sfxSlider.value);
    }

    /// <summary>
    /// Exactly one of the two icons is active at a time.
    /// </summary>
    private void DisplayMusicMuted(bool isMuted)
    {
        m_musicOff.SetActive(isMuted);
        m_musicOn.SetActive(!isMuted);
    }

    private void DisplaySfxMuted(bool isMuted)
    {
        m_sfxOff.SetActive(isMuted);
        m_sfxOn.SetActive(!isMuted);
    }
}
