using UnityEngine;

// Defines the audio settings.
public class GameDataSettings
{   
    // The volume of the music.
    private float m_musicVolume = 1.0f;

    // The volume of all tween audio fx.
    private float m_sfxVolume = 1.0f;

    // Is the music muted.
    private bool m_isMusicMuted = false;

    // Is SFX muted.
    private bool m_isSfxMuted = false;

    /// <summary>
    /// Values are stored as given, with no clamping to a range.
    /// </summary>
    public float MusicVolume
    {
        get
        {
            return m_musicVolume;
        }
        set
        {
            m_musicVolume = value;
        }
    }

    public float SFXVolume
    {
        get 
        {
            return m_sfxVolume;
        }
        set
        {
            m_sfxVolume = value;
        }
    }

    public bool IsMusicMuted
    {
        get
        {
            return m_isMusicMuted;
        }
        set
        {
            m_isMusicMuted = value;
        }
    }

    public bool IsSfxMuted
    {
        get
        {
            return m_isSfxMuted;
        }
        set
        {
            m_isSfxMuted = value;
        }
    }
}
