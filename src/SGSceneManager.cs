/*
 * Extends SSSceneManager to track the current screen ID, a map from each screen to its back
 * screen, and flags for the loading screen, the main menu and pending popups. Each navigation,
 * popup, dialog and loading call first points the UI camera's event mask at one layer through
 * ChangeLayer, so that only that layer takes input. It then hands the work to the base methods
 * Screen, PopUp, Close and ShowLoading. GoBackToPreviousScreen reads the back map that GoToScreen
 * writes.
 */
using System.Collections.Generic;
using UnityEngine;
public class SGSceneManager : SSSceneManager
{
    /// <summary>
    /// The member names go through ToString into LayerMask.GetMask, so each must match a Unity
    /// layer name exactly.
    /// </summary>
    protected enum ELayerMask
    {
        UI,
        Popup,
        LoadingScreen,
        Dialog
    };

    [SerializeField]
    protected UICamera m_uiCamera;
    private string m_currentScreenID;
    private bool m_isLoadingScreenActive;
    private bool m_isMainMenuActive;

    /// <summary>
    /// Maps a screen ID to the screen that was current when it was opened, and is overwritten each
    /// time that screen is reached from another one.
    /// </summary>
    private Dictionary<string,string> m_backScreenIDs = new Dictionary<string,string>();

    /// <summary>
    /// Set when a popup or dialog is requested, so IsAnyPopUpActive reports true even before the
    /// base popup stack holds it.
    /// </summary>
    private bool m_isPopUpAboutToOpen;

    void Awake()
    {
        base.Awake ();
        // Seeds the current ID with the first scene, so the first GoToScreen records it as the
        // back target.
        m_currentScreenID = m_FirstSceneName;
        ChangeLayer (ELayerMask.UI);

        m_isLoadingScreenActive = false;
    }

    public void GoToScreen(string screenID, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        // While the loading screen is up, input stays on the loading layer, so the screen changing
        // underneath gets no clicks.
        if(!m_isLoadingScreenActive)
        {
            ChangeLayer(ELayerMask.UI);
        }
        else
        {
            ChangeLayer(ELayerMask.LoadingScreen);
        }

        // If called for re-entry
        if(m_currentScreenID == screenID)
        {
            // Returning here skips SetBackScreen, which keeps a screen from being stored as its
            // own back screen.
            Reset(data, onActive, onDeactive);
            return;
        }
        else
        {
            // For example, going from "Home" to "Shop" stores Shop→Home, which
            // GoBackToPreviousScreen later follows.
            SetBackScreen(screenID, m_currentScreenID);
            Screen(screenID, data, onActive, onDeactive);
            m_currentScreenID = screenID;
            m_isPopUpAboutToOpen = false;
        }
    }

    public void GoBackToPreviousScreen(object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        if(!m_isLoadingScreenActive)
        {
            ChangeLayer(ELayerMask.UI);
        }
        else
        {
            ChangeLayer(ELayerMask.LoadingScreen);
        }

        if (m_currentScreenID != null)
        {
            // Going back leaves the map unchanged, so repeated calls walk the chain of recorded
            // screens; if a screen has no entry, nothing happens.
            string backScreenId = GetBackScreen(m_currentScreenID);
            if (backScreenId != null)
            {
                Screen(backScreenId, data, onActive, onDeactive);
                m_currentScreenID = backScreenId;
            }
        }
    }

    public void ShowPopUp(string popUpID, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        ChangeLayer(ELayerMask.Popup);
        PopUp (popUpID, data, onActive, onDeactive);
        m_isPopUpAboutToOpen = true;
    }

    public void ClosePopUp(NoParamCallback callback = null)
    {
        // The count is taken before Close, so two or more means another popup stays open and keeps
        // input on the Popup layer.
        if (m_StackPopUp.Count >= 2)
        {
            ChangeLayer(ELayerMask.Popup);
        }
        else
        {
            ChangeLayer (ELayerMask.UI);
        }

        Close (false, callback);
        m_isPopUpAboutToOpen = false;
    }
    
    public void ShowDialog(string popUpID, object data = null, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        ChangeLayer(ELayerMask.Dialog);
        PopUp (popUpID, data, onActive, onDeactive);
        m_isPopUpAboutToOpen = true;
    }
    
    public void CloseDialog(NoParamCallback callback = null)
    {
        // Same rule as ClosePopUp: a remaining stacked item routes input to the Popup layer, not
        // the Dialog layer.
        if (m_StackPopUp.Count >= 2)
        {
            ChangeLayer(ELayerMask.Popup);
        }
        else
        {
            ChangeLayer (ELayerMask.UI);
        }
        
        Close (false, callback);
        m_isPopUpAboutToOpen = false;
    }

    public void ShowLoadingScreen(NoParamCallback callback = null)
    {
        ChangeLayer(ELayerMask.LoadingScreen);

        m_isLoadingScreenActive = true;
        ShowLoading(0.5f, 0, callback);

        // Preloads an interstitial ad while the loading screen covers the game, but only when game
        // data enables interstitials.
        if(GameData.GetInstance().IsShowInterstitials())
        {
			SGAdvertising.Interstitials.Load();
		}
    }

    public void HideLoadingScreen()
    {
        m_isLoadingScreenActive = false;
        HideLoading ();
        ChangeLayer (ELayerMask.UI);
    }

    public bool IsLoadingScreenActive()
    {
        return m_isLoadingScreenActive;
    }

    public void LoadMenu(string sceneID)
    {
        // When this object is inactive in the hierarchy, nothing loads and the menu flag is left
        // unchanged.
        if(!this.gameObject.activeInHierarchy) return;
        base.LoadMenu (sceneID);
        m_isMainMenuActive = true;
    }
    
    public void ShowMenu()
    {
        base.ShowMenu ();
        m_isMainMenuActive = true;
    }
    
    public void HideMenu()
    {
        base.HideMenu ();
        m_isMainMenuActive = false;
    }

    public bool IsMainMenuActive()
    {
        return m_isMainMenuActive;
    }

    public bool IsPopUpActive(string popUpID)
    {
        bool isActive = false;
        if(m_StackPopUp != null)
        {
            isActive = m_StackPopUp.Contains(popUpID);
        }

        return isActive;
    }

    public bool IsAnyPopUpActive()
    {
        // Also true between a ShowPopUp or ShowDialog call and its close.
        return (m_StackPopUp.Count > 0 || m_isPopUpAboutToOpen);
    }

    public bool IsScreenActive(string screenName)
    {
        bool isActive = false;
        if(m_CurrentStackScreen != null)
        {
            isActive = m_CurrentStackScreen.Contains(screenName);
        }

        return isActive;
    }

    public string GetBackScreen(string screen)
    {
        string backScreen = null;
        // Null for screens never entered through GoToScreen, such as the first scene.
        if(m_backScreenIDs.TryGetValue(screen, out backScreen))
        {
            return backScreen;
        }
        return null;
    }

    public void SetBackScreen(string screenID, string backScreenID)
    {
        m_backScreenIDs[screenID] = backScreenID;
    }

    public SGScene GetCurrentScreen()
    {
        return GetScreen (m_currentScreenID);
    }

    public SGScene GetScreen(string sceneID)
    {
        // Finds the screen by GameObject name, so the object must be named after its ID and be
        // active; otherwise the result is null.
        GameObject screenObj = GameObject.Find (sceneID);
        if (screenObj != null) 
        {
            return screenObj.GetComponent<SGScene> ();
        }

        return null;

    }

    public string GetCurrentScreenID()
    {
        return m_currentScreenID;
    }
    
    private void ChangeLayer(ELayerMask layerMask)
    {
        // Replaces the whole mask with just the one named layer.
        m_uiCamera.eventReceiverMask = LayerMask.GetMask (layerMask.ToString ());
    }

    public static new SGSceneManager GetInstance()
    {
        // Null when the base instance is not an SGSceneManager.
        return m_Instance as SGSceneManager;
    }
}
