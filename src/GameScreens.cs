/*
 * Holds the names of the game's screens and dialogs on a singleton as serialized fields, whose
 * values Unity may replace with those saved in the editor; the defaults given here apply
 * otherwise. Other code reads the names through the read-only properties and reaches the object
 * through GetInstance.
 */
using UnityEngine;

public class GameScreens : Singleton<GameScreens>
{
    /// <summary>
    /// This is only a default; a serialized value, if present, takes precedence when the object
    /// loads.
    /// </summary>
    [SerializeField]
    private string m_shopWeapons = "Shop_Weapons";

    [SerializeField]
    private string m_shopSkills = "Shop_Skills";

    [SerializeField]
    private string m_devMenu = "UIScreenGroup_DevMenu";

    [SerializeField]
    private string m_worldHUD = "UIScreenGroup_WorldHUD";

    [SerializeField]
    private string m_homeScreen = "Home";

    [SerializeField]
    private string m_dialogPauseMenu = "UIDialog_PauseMenu";

    [SerializeField]
    private string m_dialogStagePreview = "UIDialog_StagePreview";

    [SerializeField]
    private string m_dialogLevelResults = "UIDialog_LevelResults";

    public string DialogPauseMenu
    {
        get
        {
            return m_dialogPauseMenu;
        }
    }

    public string DialogStagePreview
    {
        get
        {
            return m_dialogStagePreview;
        }
    }

    public string DialogLevelResults
    {
        get
        {
            return m_dialogLevelResults;
        }
    }

    public string ScreenShopWeapons
    {
        get
        {
            return m_shopWeapons;
        }
    }

    public string ScreenShopSkills
    {
        get
        {
            return m_shopSkills;
        }
    }

    public string ScreenDevMenu
    {
        get
        {
            return m_devMenu;
        }
    }

    public string ScreenHome
    {
        get
        {
            return m_homeScreen;
        }
    }

    public string ScreenWorldHUD
    {
        get
        {
            return m_worldHUD;
        }
    }

    /// <summary>
    /// Casts mInstance from the Singleton base to GameScreens.
    /// </summary>
    public static GameScreens GetInstance()
    {
        return (GameScreens)mInstance;
    }
}
