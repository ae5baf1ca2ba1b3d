/*
 * Runs the world-map navigation bar. On enable it hides every optional button. Once a game save is
 * loaded it shows the skills and weapons shop buttons for unlocked features, the premium key
 * button when one can be bought, and the rewarded-video button after a played level, then lays out
 * the grid again. The shop buttons open pop-ups with map input turned off. The rewarded video runs
 * as a chain of callbacks: the offer pop-up, then the video, then the result pop-up, then the
 * payout. m_videoReward carries the amount through every step of that chain.
 */
using UnityEngine;

public class UINavBar : MonoBehaviour {
	#region members
	[SerializeField]
	private GameObject m_skillsShop;
	[SerializeField]
	private GameObject m_weaponsShop;
    [SerializeField]
    private GameObject m_videoAd;
    [SerializeField]
    private GameObject m_premiumKey;
    [SerializeField]
	private UIGrid m_navButtonsGrid;
	[SerializeField]
	private UITopBar m_topBar;

    /// <summary>
    /// Set by WatchRewardedVideo and read later when the video finishes and when the crystals are
    /// paid out.
    /// </summary>
    private int m_videoReward;

    /// <summary>
    /// Static, so its value is shared by every nav bar and survives re-enables.
    /// </summary>
    private static bool s_isRewardedVideoUsed = true;
    #endregion
	
    #region methods
	//----------------------------------------------------------------------------------------
    void OnEnable() {
        // Everything is hidden first, so with no data or no loaded save no optional button shows
        // and the grid is left as it was.
        m_skillsShop.SetActive (false);
        m_weaponsShop.SetActive (false);
        m_videoAd.SetActive( false );
        m_premiumKey.SetActive( false );

        GameData gameData = GameData.GetInstance();
        if(gameData == null || !gameData.IsGameSaveLoaded()) {
            return;
        }
        
		//check for different shops
		if( gameData.IsFeatureUnlocked( "SkillsShop" ) ) {
			m_skillsShop.SetActive (true);
		} else {
			m_skillsShop.SetActive (false);
		}

		if( gameData.IsFeatureUnlocked( "WeaponsShop" ) ) {
			m_weaponsShop.SetActive (true);
		} else {
			m_weaponsShop.SetActive (false);
		}
        
        if(CanBuyPremiumKey()) {
            m_premiumKey.SetActive( true );
        }

        GameDataLevelResult levelResult = gameData.GetLevelResultData();
        // The video button needs all three: the feature unlocked, a level played, and an ad
        // available. It then shows after a failed level, or whenever the static flag is false, and
        // the flag is set once the button is shown.
        if( gameData.IsFeatureUnlocked( "RewardedVideos" ) 
            && levelResult.PlayedGame 
            && SGAdvertising.RewardedVideo.IsAvailable() ) {
            //show rewarded video ad screen
            if(!levelResult.PreviousGameSucceded || !s_isRewardedVideoUsed) {
                m_videoAd.SetActive( true );
                s_isRewardedVideoUsed = true;
            }
        }
        
        // Laid out again after the toggles, so the grid closes the gaps left by hidden buttons.
        m_navButtonsGrid.repositionNow = true;
        m_navButtonsGrid.Reposition();
	}

    //--------------------------------------------------------------------------
	public void GoToShopSkills() {
        // Map input is turned off only when the shop opens. It is turned back on by OnReturnToWorld
        // when the shop closes.
        GameSceneManager gameSceneManager = GameSceneManager.GetInstance();
        if(!gameSceneManager.IsAnyPopUpActive()) {
            GameScene_WorldMap.SetMapInputEnabled( false );
            gameSceneManager.ShowPopUp( "UIScreen_ShopSkills", null, null, OnReturnToWorld );
        }
	}

    //--------------------------------------------------------------------------
	public void GoToShopWeapons() {
        GameSceneManager gameSceneManager = GameSceneManager.GetInstance();
        // As with the skills shop, a tap while any pop-up is open does nothing, so map input is
        // never turned off without a matching OnReturnToWorld.
        if(!gameSceneManager.IsAnyPopUpActive()) {
            GameScene_WorldMap.SetMapInputEnabled( false );
            gameSceneManager.ShowPopUp( "UIScreen_ShopWeapons", null, null, OnReturnToWorld );
        }
	}

    //--------------------------------------------------------------------------
    public void WatchRewardedVideo() {
        //calculate reward
        GameData gameData = GameData.GetInstance();
        GameDataLevel levelData = gameData.GetLevelData();
        LevelDef level = levelData.GetFurthestUnlockedLevel();
        if(level != null) {
            // Half of the furthest unlocked level's GetReward(0), using integer division: a reward
            // of 25 gives 12. If no level is unlocked, no pop-up appears.
            m_videoReward = level.GetReward( 0 ) / 2;
            Popup_Base.Title = "FREE CRYSTALS";
            Popup_Base.Message = string.Format("By watching video you will get {0} crystals.", m_videoReward);
            // The static pop-up fields are filled before ShowPopUp, so they are already in place
            // when the pop-up is shown.
            Popup_Base.OnClickPositive = ShowRewardedVideo;
            GameSceneManager.GetInstance().ShowPopUp( "Popup_Simple", null, null, null );
        }
    }

    //--------------------------------------------------------------------------
    public void GetPremiumKey() {
        // Assigned rather than added, so each call replaces any earlier purchase handler.
        Popup_PremiumKey.OnPremiumKeyPurchasedEvent = new EventDelegate(OnPremiumKeyPurchased);
        GameSceneManager.GetInstance().ShowPopUp( "Popup_PremiumKey", null, null, null );
    }
    
    //--------------------------------------------------------------------------
    void OnPremiumKeyPurchased() {
        m_premiumKey.SetActive( false );
    }
    
    //--------------------------------------------------------------------------
    void ShowRewardedVideo() {
        SGAdvertising.RewardedVideo.SetOnReceiveReward( new EventDelegate( RewardedVideoFinished ) );
        SGAdvertising.RewardedVideo.Show();
    }

    //--------------------------------------------------------------------------
    void RewardedVideoFinished() {
        // Hides the video button once the reward has been earned, and lays out the grid again to
        // close the gap.
        m_videoAd.SetActive( false );
        m_navButtonsGrid.Reposition();
        //show pop up telling how much was won
        Popup_Base.Title = "FREE CRYSTALS";
        Popup_Base.Message = string.Format("You have received {0} crystals.", m_videoReward);
        // A single-button pop-up whose positive click is what grants the crystals.
        Popup_Base.OnClickPositive = GiveVideoFreeCurrency;
        Popup_Base.SingleButton = true;
        GameSceneManager.GetInstance().ShowPopUp( "Popup_Simple", null, null, null );
    }

    //--------------------------------------------------------------------------
    void GiveVideoFreeCurrency() {
        // The top bar counts up from its own cached total while the next line adds the same amount
        // to the saved data, so the two are updated separately.
        m_topBar.UpdateCurrency( ECurrencyType.HardCurrency, m_videoReward, 0.5f );
        // add crytals to player account
        GameData.GetInstance().GetPlayerData().AddCurrency( ECurrencyType.HardCurrency, m_videoReward );
    }

    //--------------------------------------------------------------------------
    void OnReturnToWorld(SSController ctrl = null) {
        // Labels are read again from saved data because shop purchases may have changed currency
        // and experience, and the map's input and top bar are restored.
        m_topBar.UpdateCurrency();
        m_topBar.UpdateExperience();
        GameScene_WorldMap.SetMapInputEnabled( true );
        UIScreen.SetTopBar( m_topBar );
        GameScene_WorldMap.CheckForInterventions();
    }
    
    //--------------------------------------------------------------------------
    private bool CanBuyPremiumKey() {
        // False if the key is already owned, if the current world is Scene_Forest, or if IAP is
        // not initialised; the checks run in that order.
        GameData gameData = GameData.GetInstance();
        GameDataLevel levelData = gameData.GetLevelData();
        //user already has the premium key
        if(gameData.HasPremiumKey()) {
            return false;
        }
        //user can't buy premium key in this world
        if(levelData.GetCurrentWorld() == "Scene_Forest") {
            return false;
        }
		//IAP not ready yet
		if(!IAPManager.GetInstance().IsInitialised()) {
			return false;
		}

        return true;
    }
    #endregion
}
