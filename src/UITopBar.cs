/*
 * The top bar showing currencies, player name, level and experience. OnEnable fills everything
 * from saved player data. UpdateCurrency and UpdateExperience with no amount read the data again.
 * The overloads that take an amount animate from cached values with LeanTween on unscaled time.
 * The back button runs a handler set by a caller, or otherwise the general back action.
 * SetInteractable turns the back and settings buttons on after a short delay but off at once.
 */
using UnityEngine;
using System.Collections;

public class UITopBar : MonoBehaviour {
    #region members
    [SerializeField]
    private UILabel m_softCurrencyLabel;
    [SerializeField]
    private UILabel m_hardCurrencyLabel;
    [SerializeField]
    private UILabel m_nameLabel;
    [SerializeField]
    private UILabel m_levelLabel;
    [SerializeField]
    private UISlider m_expBar;
    [SerializeField]
    private UIButton m_backButton;
    [SerializeField]
    private UIButton m_settingsButon;

    /// <summary>
    /// True while a delayed enable is waiting to run.
    /// </summary>
    private bool m_isChangingState = false;
    /// <summary>
    /// The last requested state; the coroutine and OnDisable apply this value.
    /// </summary>
    private bool m_isInteractable = true;

    /// <summary>
    /// The cached totals are the starting points that the animated overloads add to, so they must
    /// be current before an animation starts.
    /// </summary>
    private int m_softCurrency;
    private int m_hardCurrency;
    private int m_experience;
    private int m_currentLevel;

    /// <summary>
    /// Length of the experience animation; a tenth of it, 0.05 seconds, is the delay before the
    /// buttons are turned back on.
    /// </summary>
    private const float ANIM_DURATION = 0.5f;

    public delegate void OnButtonPress();
    /// <summary>
    /// When null, the back button uses the general back action.
    /// </summary>
    private OnButtonPress m_onBackButtonPress;    
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    void OnEnable() {
        //update label
        GameData gameData = GameData.GetInstance();
        if(gameData == null) {
            return;
        }
        
        GameDataPlayer playerData = gameData.GetPlayerData();
        if( playerData == null ) {
            return;
        }
        
        if(m_nameLabel != null) {
			m_nameLabel.text = playerData.GetPlayerName();   
        }

        UpdateCurrency();
        UpdateExperience();
    }

    //--------------------------------------------------------------------------
    void OnDisable() {
        // Stopping coroutines cancels any delayed enable, and the requested state is then applied
        // at once.
        StopAllCoroutines();
        SetInteractableState( m_isInteractable );
    }
    
    //--------------------------------------------------------------------------
	public void UpdateCurrency() {
		//update label
		GameDataPlayer playerData = GameData.GetInstance().GetPlayerData ();

		m_softCurrency = playerData.GetCurrency ( ECurrencyType.SoftCurrency );
		m_hardCurrency = playerData.GetCurrency ( ECurrencyType.HardCurrency );

	    // Adding an int to an empty string gives its decimal text, so 250 shows as "250".
	    m_softCurrencyLabel.text = string.Empty + m_softCurrency;
	    m_hardCurrencyLabel.text = string.Empty + m_hardCurrency;
	}

	//--------------------------------------------------------------------------
	public void UpdateCurrency( ECurrencyType currencyType, int amount, float duration = 0.5f ) {
		if( currencyType == ECurrencyType.SoftCurrency ) {
			// Animates from the cached total, not from saved data: with 100 cached and an amount
			// of 50, the label counts from 100 to 150. Saved data is not changed here.
			AnimateCurrency( currencyType, m_softCurrency, m_softCurrency + amount, duration );
		} else if( currencyType == ECurrencyType.HardCurrency ) {
            AnimateCurrency( currencyType, m_hardCurrency, m_hardCurrency + amount, duration );
		}
	}
    
    //--------------------------------------------------------------------------
    public void UpdateExperience() {
        if(m_levelLabel == null || m_expBar == null) {
            return;
        }
        
        GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();
        m_currentLevel = playerData.GetLevel();
        m_levelLabel.text = "Level: "+m_currentLevel.ToString();
        m_experience = playerData.GetExperience();
        // Fill is current experience over what the next level needs: 450 of 900 gives 0.5.
        float currentFill = (float)m_experience / SkillSystem.GetNextLevelExperience( m_currentLevel );
        m_expBar.value = currentFill;
    }
        
    //--------------------------------------------------------------------------
    public void UpdateExperience( int amount, bool skip = false ) {
        if(m_levelLabel == null || m_expBar == null) {
            return;
        }
        
        // Reads the data again first, so m_currentLevel and m_experience hold saved values; the
        // animation then runs from m_experience to m_experience + amount.
        UpdateExperience();
        int nextLevelExp = SkillSystem.GetNextLevelExperience( m_currentLevel );
        int previousNextLevelExp = nextLevelExp;
        bool nextLevel = false;

        // skip shortens the tween to 0.001 seconds, so the bar jumps almost at once. Ignoring time
        // scale keeps the tween running while the game's time scale is zero.
        LeanTween.value( gameObject, m_experience, m_experience + amount, skip? 0.001f : ANIM_DURATION ).
            setIgnoreTimeScale( true ).
            setOnUpdate( (float val) => {
                int value = (int) val;
                // Only one level-up is counted (value is not reduced before this test). For
                // example, with 900 needed, 1000 becomes level+1 with 100 shown against the next requirement.
                if(!nextLevel && value >= nextLevelExp) {
                    //level up
                    m_currentLevel++;
                    m_levelLabel.text = "Level: "+m_currentLevel.ToString();
                    previousNextLevelExp = nextLevelExp;
                    nextLevelExp = SkillSystem.GetNextLevelExperience( m_currentLevel );
                    nextLevel = true;
                }
                //calculating the new xp value if the user went to the next level
                //reduces valur by the previous needed total value
                if(nextLevel) { 
                    value -= previousNextLevelExp;
                }
        
                float currentFill = (float) value / nextLevelExp;
                m_expBar.value = currentFill;
            } );
    }
	
	//--------------------------------------------------------------------------
	public void AnimateCurrency( ECurrencyType currencyType, int previousAmount, int newAmount, float duration = 0.5f ) {
		if( currencyType == ECurrencyType.SoftCurrency ) {
            // Any running tween on the label is cancelled first, so only one tween writes the
            // label and the cache. The new tween starts from previousAmount as passed in.
            LeanTween.cancel( m_softCurrencyLabel.gameObject );
			LeanTween.value( m_softCurrencyLabel.gameObject, previousAmount, newAmount, duration )
                .setIgnoreTimeScale( true )
                .setOnUpdate( (float val) => {
				    int value = (int)val;
				    m_softCurrencyLabel.text = string.Empty + value;
				    // The cache follows the truncated value on screen, so a later call made during
				    // the animation starts from what is shown.
				    m_softCurrency = value;
			    } );
		} else {
            //hard currency
            LeanTween.cancel( m_hardCurrencyLabel.gameObject );
            // Every type other than soft currency comes here, whereas UpdateCurrency with an
            // amount ignores any other type.
            LeanTween.value( m_hardCurrencyLabel.gameObject, previousAmount, newAmount, duration )
                .setIgnoreTimeScale( true )
                .setOnUpdate( (float val) => {
				    int value = (int)val;
				    m_hardCurrencyLabel.text = string.Empty + value;
				    m_hardCurrency = value;
			    } );
		}
	}

    //--------------------------------------------------------------------------
    public void OpenSettings() {
        //show settings pop up
        GameSceneManager gameSceneManager = GameSceneManager.GetInstance();
        gameSceneManager.ShowPopUp("Popup_Settings", null, null, null);
    }

    //--------------------------------------------------------------------------
    public void GoBackToPreviousScreen() {
        if(m_onBackButtonPress != null) {
            m_onBackButtonPress();
        }
        else {
            // Used when no handler is set; calling SetOnBackButtonPress(null) brings this back.
            UIActions.GetInstance().GoBackToPreviousScreen(null);
        }
    }
    
    //--------------------------------------------------------------------------
    public void SetOnBackButtonPress(OnButtonPress onButtonPress) {
        m_onBackButtonPress = onButtonPress;
    }
    
    //--------------------------------------------------------------------------
    public void SetInteractable(bool isInteractable) {
        m_isInteractable = isInteractable;

        if (isInteractable) {
            // Only one delayed enable runs at a time. Repeated true calls during the wait are
            // absorbed, and the waiting coroutine reads m_isInteractable when it fires, so a false
            // requested meanwhile is what gets applied.
            if (!m_isChangingState) {
                StartCoroutine( SetInteractableCoroutine (false));
                m_isChangingState = true;
            }
        } else {
            StartCoroutine( SetInteractableCoroutine (true) );
        }
    }

    //--------------------------------------------------------------------------
	private IEnumerator SetInteractableCoroutine(bool isInstant) {
		// The disable path has no wait, so its whole body runs inside StartCoroutine.
		if (!isInstant) {
			yield return new WaitForSeconds(ANIM_DURATION/10);
		}

		SetInteractableState(m_isInteractable);
		m_isChangingState = false;
	}

    //--------------------------------------------------------------------------
	private void SetInteractableState(bool state) {
        // Both buttons are null-checked, so a bar without either button still works.
        if (m_backButton != null) {
            m_backButton.isEnabled = state;
        }
        if (m_settingsButon != null) {
            m_settingsButon.isEnabled = state;
        }
	}
    //--------------------------------------------------------------------------
    public bool IsInteractable() {
        return m_isInteractable;
    }
    #endregion
}
