/*
 * Runs the in-game scene around the Game component. Setting the scene with a LevelDef enters the
 * game, then fills the spell slots and the wave progress slider. When the loading screen finishes,
 * the HUD show animation plays and the game starts. Listeners registered in OnEnable tie the scene
 * to loading, result display and intervention endings. Update polls the HUD animation to finish
 * pending show or hide steps, and while the game runs it moves the slider and may start the mana
 * dialog. Showing results first finishes an active first-spell or mana tutorial, then hides the
 * HUD.
 */
using com.ootii.Messages;
using UnityEngine;

/**
 *  @brief Scene class for gameplay (ingame) scene. Used to configure game, spawn preparations etc. 
 **/
public class GameScene_Gameplay : GameScene
{
	[SerializeField]
	private Animation m_hudAnim = null;
	[SerializeField]
	private string m_hudAnimShow = null;
	[SerializeField]
	private string m_hudAnimHide = null;

	/// \brief Heads up display
	[SerializeField]
	private GameObject m_hud = null;

	/// \brief Array of all spellslots
	[SerializeField]
	private UISpellSlot[] m_spellSlot = null;
	
	/// \brief Wave progress slider
	[SerializeField]
	private UISlider m_slider = null;

	/// <summary>
	/// /the tutorial for casting your first spell.
	/// </summary>
	[SerializeField]
	private UITutorial m_firstSpellTutorial = null;

	/// <summary>
	/// The tutorial about mana.
	/// </summary>
	[SerializeField]
	private UITutorial m_manaTutorial = null;

	[SerializeField]
	private UIButton m_pauseButton = null;

    [SerializeField]
    private Player m_player = null;

    [SerializeField]
    private Game m_game = null;

	/// <summary>
	/// Each flag marks a HUD animation started by ShowHUD or HideHUD whose follow-up step Update
	/// still has to run once the Animation stops playing.
	/// </summary>
	private bool m_isHideHUD = false;
	private bool m_isShowHUD = false;
	private bool m_canShowManaTutorial = false;

    /// <summary>
    /// Read from Game in Initialise right after OnEnter, so it holds the wave's total units;
    /// summons that Game counts later do not change this value.
    /// </summary>
    private int m_enemiesToKillTotal = 0;
	/// <summary>
	/// Lowest remaining-progress value reached so far, starting at 1, so the slider is only ever
	/// tweened downward.
	/// </summary>
	private float m_progressValue = 0.0f;
	private float m_waveSpawnTime = 0.0f;

	/// <summary>
	/// /called when a scene is being show.
	/// </summary>
	public override void OnEnable() 
    {
        base.OnEnable();
		
        if (GameData.GetInstance() == null) 
        { 
            return; 
        }

		MessageDispatcher.AddListener("OnLoadingScreenFinished", OnLoadingScreenFinished, true); 
		MessageDispatcher.AddListener("OnShowGameResults", OnShowGameResults, true);
		MessageDispatcher.AddListener("OnInterventionEnded", OnInterventionEnded, true);

		m_hud.SetActive(false);

		InterventionManager interventionsManager = InterventionManager.GetInstance();
		TutorialManager tutorialManager = TutorialManager.GetInstance();

		// The pause button stays disabled until forest1_dialog2_seq is completed, unless
		// interventions are disabled; OnInterventionEnded re-enables it once that sequence
		// completes.
		if(!interventionsManager.IsInterventionCompleted("forest1_dialog2_seq") && interventionsManager.IsEnabled)
		{
			m_pauseButton.enabled = false;
		}
		else
		{
			m_pauseButton.enabled = true;
		}

		// If the dialog leading into a tutorial is already completed, the tutorial is marked
		// completed here, so OnInterventionEnded will not start the first-spell tutorial again and
		// Initialise will not arm the mana tutorial again.
		if(interventionsManager.IsInterventionCompleted("forest2_dialog1_seq") && !tutorialManager.IsTutorialCompleted("tutorial10_forest2_cast_first_spell"))
		{
			tutorialManager.SetTutorialCompleted("tutorial10_forest2_cast_first_spell");
		}

		if(interventionsManager.IsInterventionCompleted("forest4_dialog1_seq") && !tutorialManager.IsTutorialCompleted("tutorial13_forest4_refill_mana"))
		{
			tutorialManager.SetTutorialCompleted("tutorial13_forest4_refill_mana");
		}
    }

	/// <summary>
	/// /called when a scene is being hide.
	/// </summary>
	public override void OnDisable() 
    {
		MessageDispatcher.RemoveListener("OnLoadingScreenFinished", OnLoadingScreenFinished, true); 
		MessageDispatcher.RemoveListener("OnShowGameResults", OnShowGameResults, true);
		MessageDispatcher.RemoveListener("OnInterventionEnded", OnInterventionEnded, true);

		InterventionManager interventionsManager = InterventionManager.GetInstance();

		if(interventionsManager.IsIntereventionActive())
		{
			interventionsManager.CancelActiveIntervention();
		}
        
        base.OnDisable();
    }

	public override void OnSet(object data)
    {
        base.OnSet(data);

		if(!GameData.GetInstance().IsGameSaveLoaded())
		{
			return;
		}

        // The cast yields null for data that is not a LevelDef, and that null is passed on to
        // OnEnter.
        LevelDef levelDef = data as LevelDef;

		m_game.OnEnter(levelDef);

		// Must follow OnEnter, because it reads enemies to kill and the wave spawn time that
		// OnEnter sets.
		Initialise();

		GameData gameData = GameData.GetInstance();
		GameDataPlayer playerData = gameData.GetPlayerData();
		GameDataLevel levelData = gameData.GetLevelData();

		if(!SGDebug.IsDebugBuild())
		{
			Fabric.Answers.Answers.LogLevelStart("Level " + levelDef.GetID(), null);
		}
	}

	/// <summary>
	/// Called when the scene is show.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
	}

	/// <summary>
	/// Called when the scene is hide.
	/// </summary>
	public override void OnHide()
	{
		base.OnHide();
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// Pauses only when the app is sent to the background while the game is running and no
		// popup is open, so the pause menu is not stacked on another popup.
		if(pauseStatus && !UIActions.GetInstance().IsAnyPopUpActive() && m_game.IsGameRunning())
		{
			PauseGame();
		}
	}

	private void Update()
	{
		if(m_isHideHUD && !m_hudAnim.isPlaying)
		{
			m_hud.SetActive(false);
			
			InterventionManager interventionsManager = InterventionManager.GetInstance();

			if(interventionsManager.IsIntereventionActive())
			{
				interventionsManager.CancelActiveIntervention();
			}
			
			m_isHideHUD = false;
		}

		if(m_isShowHUD && !m_hudAnim.isPlaying)
		{
			// Once the show animation ends, pending interventions are checked first; tutorials are
			// checked only when none starts.
			CheckForInterventions();
			m_isShowHUD = false;
		}

		if(m_game != null && m_game.IsGameRunning())
		{
			UpdateWaveProgress();

			// The flag is cleared after the dialog starts, so this fires at most once per
			// Initialise.
			if(CanShowManaTutorial())
			{
				InterventionManager interventionsManager = InterventionManager.GetInstance();

				interventionsManager.StartDialog("forest4_dialog1_seq");
				interventionsManager.SetOnInterventionEnd(StartManaTutorial);

				m_canShowManaTutorial = false;
			}
		}
	}

    private void OnLoadingScreenFinished(IMessage rMessage)
    {
		ShowHUD();

		// Game.OnGameStarted starts mine spawning and, after a short delay, enemy spawning and the
		// running state.
		m_game.OnGameStarted();
    }

	private void OnShowGameResults(IMessage rMessage)
	{
		TutorialManager tutorialManager = TutorialManager.GetInstance();

		if(tutorialManager.IsTutorialActive(m_firstSpellTutorial.name))
		{
			m_firstSpellTutorial.FinishTutorial();
		}
		else if(tutorialManager.IsTutorialActive(m_manaTutorial.name))
		{
			m_manaTutorial.FinishTutorial();
		}

		HideHUD();
	}

	private void OnInterventionEnded(IMessage rMessage)
	{
		InterventionManager interventionManager = InterventionManager.GetInstance();
		TutorialManager tutorialManager = TutorialManager.GetInstance();

		// CheckForTutorials runs only when the first-spell tutorial was not started here.
		bool checkedForTutorials = true;

		if(interventionManager.IsInterventionCompleted("forest1_dialog2_seq"))
		{
			m_pauseButton.enabled = true;
		}

		if(interventionManager.IsInterventionCompleted("forest2_dialog1_seq") && !tutorialManager.IsTutorialCompleted("tutorial10_forest2_cast_first_spell"))
		{
			tutorialManager.StartTutorial("tutorial10_forest2_cast_first_spell");
			checkedForTutorials = false;
		}
		
		if(checkedForTutorials)
		{
			TutorialManager.GetInstance().CheckForTutorials();
		}
	}

    /**
     * @brief Call this function as an handler when clicking on the spell slot icon on scene.
     * @param[in] spellSlot is a spell slot which was clicked.
     **/
    public void OnSpellSlotTouched(UISpellSlot spellSlot)
    {
		// Touches are ignored while the slot is cooling down or mana is below the spell's cost;
		// otherwise shooting is turned off and a pooled spell marker bound to this slot is
		// spawned.
		if(spellSlot.IsCooldown() || m_player.CurrentMana < spellSlot.SpellDef.ManaCost)
		{
			return;
		}

		m_player.SetShootingEnabled(false);

        Transform spellMarkerTr = PoolBoss.SpawnInPool(spellSlot.SpellDef.SpellMarker.transform, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        SpellMarker spellMarker = spellMarkerTr.GetComponent<SpellMarker>();
		spellMarker.SpellSlot = spellSlot;

		m_firstSpellTutorial.FinishTutorial();
    }

	/// <summary>
	/// Pause the game and displays the pause menu.
	/// </summary>
	public void PauseGame()
	{
		// The popup is requested before Game.PauseGame sets the time scale to 0.
		GameSceneManager.GetInstance().ShowPopUp("Popup_PauseMenu", m_game.GetSelectedLevelDef());

        m_game.PauseGame();
	}

	public void ShowHUD()
	{
		m_hud.SetActive(true);

		m_hudAnim.Play(m_hudAnimShow);
		
		m_isShowHUD = true;
	}

	public void HideHUD()
	{
		m_hudAnim.Play(m_hudAnimHide);
		
		m_isHideHUD = true;
		m_isShowHUD = false;
	}

    // Called to initialise spellslots, hud etc 
    private void Initialise() 
    {
        GameData gameData = GameData.GetInstance();

		if(!gameData.IsGameSaveLoaded())
		{
			return;
		}

        GameDataPlayer playerData = gameData.GetPlayerData();

        // Slot index cnt shows equipped spell cnt; a slot with no equipped spell is hidden.
        for (int cnt = 0; cnt < m_spellSlot.Length; cnt++) 
		{
            SkillDef skill = playerData.GetEquippedSpell(cnt);

			if(skill != null)
			{
				m_spellSlot[cnt].gameObject.SetActive(true);
	            m_spellSlot[cnt].SetSpell(playerData.GetEquippedSpell(cnt));
			}
			else
			{
				m_spellSlot[cnt].gameObject.SetActive(false);
			}
        }

		m_enemiesToKillTotal = m_game.GetNumberEnemiesToKill();
		m_waveSpawnTime = m_game.GetWaveSpawnTime();

		// The slider restarts full, and any tween left from a previous level is cancelled.
		m_slider.value = 1.0f;
		m_progressValue = 1.0f;
		LeanTween.cancel(m_slider.gameObject);

		TutorialManager tutorialManager = TutorialManager.GetInstance();

		m_canShowManaTutorial = !tutorialManager.IsTutorialCompleted("tutorial13_forest4_refill_mana");
    }

	private void UpdateWaveProgress()
	{
		int numberSpawnedEnemies = m_game.GetNumberSpawnedEnemies();

		// Remaining fraction of spawns: with 20 total and 5 spawned, 5/20 = 0.25 and |0.25 - 1| =
		// 0.75. With 25 spawned it gives |1.25 - 1| = 0.25. A zero total yields NaN or Infinity,
		// which never passes the check below.
		float currentProgressValue = (float)numberSpawnedEnemies / (float)m_enemiesToKillTotal;
		currentProgressValue = Mathf.Abs(currentProgressValue - 1.0f);

		if(currentProgressValue < m_progressValue)
		{
			m_progressValue = currentProgressValue;

			// The previous tween is cancelled so that only one tween drives the slider; the new
			// one runs from the current value over the wave spawn time.
			LeanTween.cancel(m_slider.gameObject);
			LeanTween.value(m_slider.gameObject, m_slider.value, m_progressValue, m_waveSpawnTime)
				.setOnUpdate(
					(float val) =>
					{
						m_slider.value = val;
					}
				);
		}
	}
	
	private void StartManaTutorial()
	{
		TutorialManager.GetInstance().StartTutorial("tutorial13_forest4_refill_mana");
	}

	private void CheckForInterventions()
	{
		InterventionManager interventionManager = InterventionManager.GetInstance();

		if(!interventionManager.CheckForInterventions())
		{
			TutorialManager.GetInstance().CheckForTutorials();
		}
	}

	/// <summary>
	/// True only when the flag is armed, mana is at most 15, at least 10 enemies remain to kill,
	/// health is at least 15 and the player can pay a mana refill. For example, with 30 to kill and
	/// 21 killed, 21 &gt; 20 returns false.
	/// </summary>
	private bool CanShowManaTutorial()
	{
		if(!m_canShowManaTutorial)
		{
			return false;
		}

		if(m_player.CurrentMana > 15)
		{
			return false;
		}

		if(m_game.GetNumberKilledEnemies() > (m_game.GetNumberEnemiesToKill() - 10))
		{
			return false;
		}

		if(m_player.CurrentHealth < 15)
		{
			return false;
		}

		GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();

		if(playerData.GetCurrency(ECurrencyType.HardCurrency) < m_player.GetManaRefillCost())
		{
			return false;
		}

		return true;
	}
}
