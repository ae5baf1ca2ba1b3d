/*
 * Shows the end-of-level results popup. OnSet fills the title, labels, experience bar and stars
 * from the stored level result, and OnShow animates the current wave's star before it starts the
 * stats sequence. Each stat panel's scale tween calls back into a Count method, which counts its
 * label up and then shows the next panel. The sequence ends with the total reward, which reveals
 * the buttons, while SkipStats jumps straight to the final values. Restart and Continue may first
 * show an interstitial, then bank the rewards through AwardPlayer and leave the scene, and a
 * rewarded video gives crystals after a win or a health boost after a loss.
 */
using UnityEngine;

public class Popup_LevelResults : Popup 
{
	/// <summary>
	/// Length in seconds of the kills, gold, experience and level count-ups and of the top-bar
	/// animations; the base, health and total reward counts use a fixed 1 second instead.
	/// </summary>
	private const float STATS_TWEEN_TIME					= 0.5f;
	
	[SerializeField] private UILabel m_titleLabel			= null;
	[SerializeField] private UILabel m_killsLabel			= null;
	[SerializeField] private UILabel m_goldLabel			= null;
	[SerializeField] private UILabel m_expLabel				= null;
	[SerializeField] private UISlider m_expBar				= null;
	[SerializeField] private UILabel m_levelLabel			= null;
	[SerializeField] private UILabel m_baseRewardLabel		= null;
	[SerializeField] private UILabel m_healthRewardLabel	= null;
	[SerializeField] private UILabel m_rewardMultiplierLabel = null;
	[SerializeField] private UILabel m_totalRewardLabel		= null;
	[SerializeField] private UILabel m_restartLabel			= null;
	/// <summary>
	/// One star per wave: index 0 to 2 matches waves 1 to 3 in SetUpStars and OnShow.
	/// </summary>
	[SerializeField] private UIStar[] m_stars				= null;
	/// <summary>
	/// Stat panels revealed in order, indices 0 to 7; a Count callback or ShowStats activates each
	/// panel and restarts its TweenScale.
	/// </summary>
	[SerializeField] private GameObject[] m_stats			= null;
	[SerializeField] private UITopBar m_topBar				= null;
	[SerializeField] private UIButton m_restartButton		= null;
	[SerializeField] private UIButton m_continueButton		= null;
	[SerializeField] private UIButton m_videoAdButton		= null;
	[SerializeField] private UILabel m_videoAdLabel			= null;
	[SerializeField] private GameObject m_skipPanel			= null;
	[SerializeField] private UIGrid m_buttonsGrid			= null;

	/// <summary>
	/// Read in OnSet, which also overwrites its EarnedExperience with the bonus-adjusted value, so
	/// every later count and AwardPlayer use the adjusted figure.
	/// </summary>
	private GameDataLevelResult m_levelResult				= null;
	/// <summary>
	/// Set by SkipStats; once it is true, ShowStats no longer starts the animated sequence.
	/// </summary>
	private bool m_skippedStats								= false;
	/// <summary>
	/// Makes the tutorial check in ShowButtons run only the first time the buttons appear after
	/// OnSet.
	/// </summary>
	private bool m_isStatsShown								= false;
	/// <summary>
	/// Once true, the next Restart or Continue tap goes ahead instead of showing another
	/// interstitial.
	/// </summary>
	private bool m_isSeenInterstitial						= false;
	/// <summary>
	/// Crystals after a win or health boost after a loss; WatchRewardedVideo sets it and the video
	/// callbacks pay it out.
	/// </summary>
	private float m_videoReward								= 0.0f;

	//--------------------------------- METHODS / PUBLIC -------------------------------------------

	public override void OnEnable()
	{
		base.OnEnable();
	}

	public override void OnSet(object data)
	{
		base.OnSet(data);

		// Disable all stats
		for( int i = 0; i < m_stats.Length; i++ )
		{
			// Panels start hidden with their tweens off, so no Count callback can fire before
			// OnShow starts the sequence.
			m_stats[i].SetActive(false);

			TweenScale tweenScale = m_stats[i].GetComponent<TweenScale>();
			if( tweenScale != null )
				tweenScale.enabled = false;
		}

		// Until the stats finish or are skipped, only the skip panel is visible.
		ShowButtons(false);

		GameData gameData = GameData.GetInstance();
		m_levelResult = gameData.GetLevelResultData();
		GameDataLevel gameLevelData = gameData.GetLevelData();

		// Check if win or lose
		if( m_levelResult.GameSucceeded )
		{
			m_titleLabel.text = "VICTORY";

			// Set restart label
			LevelDef levelDef = Game.GetInstance().GetSelectedLevelDef();
			// This is the wave stored before AwardPlayer advances it, so 3 means the last wave was
			// just won.
			int currWave = gameLevelData.GetCurrentWave(levelDef.GetID());
			if( currWave == 3 )
			{
				// Restarting because of finishing last wave
				m_restartLabel.text = "RESTART";
			}
			else
			{
				// Restarting because of winning and going to next wave
				m_restartLabel.text = "NEXT WAVE";
			}

			m_videoAdLabel.text = "GET MORE\nCRYSTALS";

			MasterAudio.FireCustomEvent("OnGameSuccess", transform.position);
		}
		else
		{
			m_titleLabel.text = "LOST";
			m_restartLabel.text = "RESTART";
			m_videoAdLabel.text = "GET FREE\nBLESSING";

			MasterAudio.FireCustomEvent("OnGameFailure", transform.position);
		}

		m_killsLabel.text = "0";
		m_goldLabel.text = "0";
		m_expLabel.text = "0";
		m_levelLabel.text = "Level: " + m_levelResult.CurrentPlayerLevel.ToString();

		// Apply level and skill bonuses to earned exp
		m_levelResult.EarnedExperience = RewardsSystem.GetXPReward(m_levelResult.EarnedExperience);

		// Experience held before this level's award, so the bar first shows progress from before
		// the level.
		float currExp = m_levelResult.CurrentExperience;
		float nextLevelExp = SkillSystem.GetNextLevelExperience(m_levelResult.CurrentPlayerLevel);

		// Fraction of the current level, e.g. 30 of a 120 requirement gives 0.25.
		float barValue = currExp / nextLevelExp;

		m_expBar.value = barValue;

		m_baseRewardLabel.text = "0";

		float healthPercentage = (m_levelResult.CurrentHealth / m_levelResult.MaxHealth) * 100f;
		// e.g. 75 of 100 health shows "75% = 0"; CountHealthReward counts the part after "= " up
		// later.
		m_healthRewardLabel.text = (int)healthPercentage + "% = 0";
		m_rewardMultiplierLabel.text = m_levelResult.RewardMultiplier.ToString() + "x";
		m_totalRewardLabel.text = "0";

		// Cleared on every OnSet so flags from an earlier showing don't carry over.
		m_skippedStats = false;
		m_isStatsShown = false;
		m_isSeenInterstitial = false;

		SetUpStars();
	}

	public override void OnShow()
	{
		base.OnShow();

		GameData gameData = GameData.GetInstance();
		GameDataLevel gameLevelData = gameData.GetLevelData();

		LevelDef levelDef = Game.GetInstance().GetSelectedLevelDef();
		int currWave = gameLevelData.GetCurrentWave(levelDef.GetID());

		// After a win, the current wave's star animates first and ShowStats runs as its callback.
		// A completed level already has its third star from SetUpStars, so the stats start at
		// once; a wave outside 1 to 3 starts nothing.
		if( m_levelResult.GameSucceeded )
		{
			switch( currWave )
			{
			case 1 :
				m_stars[0].SetStarAnimated(0.5f, new EventDelegate(ShowStats));
				break;

			case 2 :
				m_stars[1].SetStarAnimated(0.5f, new EventDelegate(ShowStats));
				break;

			case 3 :
				if( !gameLevelData.IsLevelCompleted(levelDef.GetID()) )
					m_stars[2].SetStarAnimated(0.5f, new EventDelegate(ShowStats));
				else
					ShowStats();
				break;
			}
		}
		else
		{
			ShowStats();
		}
	}

	public void RestartGame() 
	{
		GameData gameData = GameData.GetInstance();
		// The first tap only shows an interstitial and returns, so the player has to tap again to
		// restart.
		if( m_isSeenInterstitial == false && gameData.IsShowInterstitials() && SGAdvertising.Interstitials.IsAvailable() )
		{
			SGAdvertising.Interstitials.Show();
			m_isSeenInterstitial = true;
			return;
		}

		// Raises the attempt number that scales the revive health boost and that hides the revive
		// video after the third attempt.
		m_attempts++;

		LevelDef levelDef = Game.GetInstance().GetSelectedLevelDef();

		// Rewards are saved before the scene reloads; after a win AwardPlayer also advances the
		// wave, so the restart plays the next wave.
		AwardPlayer();

		Game.GetInstance().OnRestart();
		GameSceneManager.GetInstance().RestartGameplayScene(levelDef);

		Close();
	}

	public void Continue() 
	{
		GameData gameData = GameData.GetInstance();
		if( m_isSeenInterstitial == false && gameData.IsShowInterstitials() && SGAdvertising.Interstitials.IsAvailable() )
		{
			SGAdvertising.Interstitials.Show();
			m_isSeenInterstitial = true;
			return;
		}

		AwardPlayer();

		// Leaving for the world scene starts the attempt count over.
		m_attempts = 1;

		Game.GetInstance().OnExit();
		
		Close();

		GameSceneManager.GetInstance().GoToWorldScene();
	}

	/// <summary>
	/// Attempt number, starting at 1; RestartGame raises it and Continue sets it back to 1.
	/// </summary>
	private int m_attempts = 1;

	public void WatchRewardedVideo()
	{
		// Show confirmation dialog
		// Video will add extra crystals for won level and health boost for lost level
		if( m_levelResult.GameSucceeded )
		{
			// BaseReward is an int, so it is halved before the conversion to float, e.g. 25 gives
			// 12.
			m_videoReward = m_levelResult.BaseReward / 2;
            Popup_Base.Title = "EXTRA CRYSTALS";
            Popup_Base.Message = string.Format("By watching video you will get {0} extra crystals.", m_videoReward);
		}
		else
		{
			Player player = Game.GetInstance().GetPlayer();
			// Missing health comes from the live Player rather than from the stored result.
			int missingHealth = (int)(player.MaxHealth - player.CurrentHealth);

			// The boost is 15%, 25% or 35% of missing health for attempts 1 to 3, rounded up, e.g.
			// 45 missing on attempt 1 gives ceil(6.75) = 7; past attempt 3 the value is left
			// unchanged.
			if( m_attempts == 1 )
			{
				m_videoReward = Mathf.CeilToInt((missingHealth * 15f) / 100f);
			}
			else if( m_attempts == 2 )
			{
				m_videoReward = Mathf.CeilToInt((missingHealth * 25f) / 100f);
			}
			else if( m_attempts == 3 )
			{
				m_videoReward = Mathf.CeilToInt((missingHealth * 35f) / 100f);
			}

			Popup_Base.Title = "FREE BLESSING";
            Popup_Base.Message = string.Format("By watching video you will receive +{0} health boost.", m_videoReward);
		}

		// The video plays only after the player confirms in the simple popup.
		Popup_Base.OnClickPositive = ShowRewardedVideo;
        GameSceneManager.GetInstance().ShowPopUp("Popup_Simple");
	}

	private void ShowRewardedVideo()
	{
		// The reward callback is registered before Show so the finished video reaches
		// RewardedVideoFinished.
		SGAdvertising.RewardedVideo.SetOnReceiveReward(new EventDelegate(RewardedVideoFinished));
       	SGAdvertising.RewardedVideo.Show();
	}

	private void RewardedVideoFinished()
	{
		// Hides the spent video button and re-lays out the grid so the remaining buttons close the
		// gap.
		m_videoAdButton.gameObject.SetActive(false);
        m_buttonsGrid.Reposition();

		if( m_levelResult.GameSucceeded )
		{
			Popup_Base.Title = "EXTRA CRYSTALS";
			Popup_Base.Message = string.Format("You have received {0} extra crystals.", m_videoReward);
			Popup_Base.OnClickPositive = GiveVideoRewardCurrency;
		}
		else
		{
			Popup_Base.Title = "FREE BLESSING";
			Popup_Base.Message = string.Format("You have received +{0} health boost.", m_videoReward);
			Popup_Base.OnClickPositive = EnterGameWithVideoReward;
		}

		Popup_Base.SingleButton = true;
        GameSceneManager.GetInstance().ShowPopUp("Popup_Simple");

        // Update game data (crystals only for a won level; a lost one gets the health boost)
        GameData gameData = GameData.GetInstance();
        // Crystals are stored and saved right away; the top bar changes only when the player
        // confirms the dialog, in GiveVideoRewardCurrency.
        if( m_levelResult.GameSucceeded )
            gameData.GetPlayerData().AddCurrency(ECurrencyType.HardCurrency, (int)m_videoReward);
        gameData.SaveGame();
	}

	private void GiveVideoRewardCurrency()
	{
		// Update currency on top bar
		m_topBar.UpdateCurrency(ECurrencyType.HardCurrency, (int)m_videoReward, STATS_TWEEN_TIME);
	}

	private void EnterGameWithVideoReward()
	{
		// The boost is handed to Player before the restart, and marking the interstitial as seen
		// makes RestartGame reload at once instead of showing an ad.
		Player.SetHealthBoost(m_videoReward);
		
		m_isSeenInterstitial = true;
		RestartGame();
	}

	public void SkipStats()
	{
		// From now on ShowStats does nothing, so a star callback that arrives late can't restart
		// the sequence.
		m_skippedStats = true;

		// Cancels running LeanTween tweens without their completion callbacks, so no count reveals
		// further panels or shows the buttons a second time.
		LeanTween.cancelAll(false);

		// Activate continue button
		ShowButtons(true);

		// Every panel is shown at full scale with its tween disabled, so no eventReceiver callback
		// fires.
		for( int i = 0; i < m_stats.Length; i++ )
		{
			m_stats[i].SetActive(true);

			TweenScale tweenScale = m_stats[i].GetComponent<TweenScale>();
			if( tweenScale != null )
				tweenScale.enabled = false;

			m_stats[i].transform.localScale = Vector3.one;
		}

		m_killsLabel.text = m_levelResult.EnemiesKilled.ToString();
		m_goldLabel.text = m_levelResult.EarnedSoftCurrency.ToString();
		m_expLabel.text = m_levelResult.EarnedExperience.ToString();
		m_baseRewardLabel.text = m_levelResult.BaseReward.ToString();
		m_healthRewardLabel.text = m_levelResult.HealthReward.ToString();
		m_rewardMultiplierLabel.text = m_levelResult.RewardMultiplier.ToString() + "x";
		m_totalRewardLabel.text = m_levelResult.RewardTotal.ToString();

		int playerLevel = m_levelResult.CurrentPlayerLevel;
		// Carries leftover experience through level-ups, e.g. level 3 with 80 current and 70
		// earned against a requirement of 100 gives level 4 with 50 toward that level's
		// requirement.
		int expTotal = m_levelResult.CurrentExperience + m_levelResult.EarnedExperience;
		int nextLevelExpTotal = SkillSystem.GetNextLevelExperience(playerLevel);

		while( expTotal >= nextLevelExpTotal )
		{
			playerLevel++;

			expTotal -= nextLevelExpTotal;

			nextLevelExpTotal = SkillSystem.GetNextLevelExperience(playerLevel);
		}

		m_levelLabel.text = "Level: " + playerLevel.ToString();

		float barValue = (float)expTotal / (float)nextLevelExpTotal;
		m_expBar.value = barValue;

		GameDataPlayer gameDataPlayer = GameData.GetInstance().GetPlayerData();
		
		int currSoftCurr = gameDataPlayer.GetCurrency(ECurrencyType.SoftCurrency);
		int currHardCurr = gameDataPlayer.GetCurrency(ECurrencyType.HardCurrency);
		
		// The top bar animates from the stored balance to balance plus earnings; AwardPlayer
		// raises the stored balance only later, on Restart or Continue.
		m_topBar.AnimateCurrency(ECurrencyType.SoftCurrency, currSoftCurr, currSoftCurr + m_levelResult.EarnedSoftCurrency, STATS_TWEEN_TIME);
		m_topBar.AnimateCurrency(ECurrencyType.HardCurrency, currHardCurr, currHardCurr + m_levelResult.RewardTotal, STATS_TWEEN_TIME);
	}

	//-------------------------------- METHODS / PRIVATE -------------------------------------------

	private void AwardPlayer()
	{
		// Adds the rewards the popup only displayed to stored player data; Restart and Continue
		// call it after any interstitial.
		GameData gameData = GameData.GetInstance();
		GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
		GameDataLevel gameLevelData = gameData.GetLevelData();

		// Set rewards
		gameDataPlayer.AddCurrency(ECurrencyType.HardCurrency, m_levelResult.RewardTotal);
		gameDataPlayer.AddCurrency(ECurrencyType.SoftCurrency, m_levelResult.EarnedSoftCurrency);
		gameDataPlayer.AddExperience(m_levelResult.EarnedExperience);

		// Increase current wave for level if succeeded
		if( m_levelResult.GameSucceeded )
		{
			LevelDef levelDef = Game.GetInstance().GetSelectedLevelDef();
			// Advancing the wave first lets IsLevelCompleted count this win when it decides
			// whether to unlock the next levels.
			gameLevelData.SetNextWave(levelDef.GetID());

			// Check if level is completed and unlock next levels
			if( gameLevelData.IsLevelCompleted(levelDef.GetID()) )
			{
				gameLevelData.UnlockLevel(levelDef.GetUnlockLevels());
			}
		}

		// Save data
		gameData.SaveGame();
	}

	private void ShowStats()
	{
		// Starts the chain at panel 0, whose finished scale tween begins the counting.
		if( m_skippedStats == false )
		{
			m_stats[0].SetActive(true);

			TweenScale tweenScale = m_stats[0].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			// Rewinds the tween so it plays again from the start each time the popup is shown.
			tweenScale.ResetToBeginning();
		}
	}

	// Gets called in prefab via TweenScale eventReceiver on kills panel
	public void CountKills()
	{
		// Ignoring the time scale keeps the count running while the game is paused.
		LeanTween.value(this.gameObject, 0f, m_levelResult.EnemiesKilled, STATS_TWEEN_TIME).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int newValue = (int)val;
			m_killsLabel.text = newValue.ToString();
		}
		).setOnComplete( ()=> 
		{
			LeanTween.cancelAll(false);

			m_stats[1].SetActive(true);

			TweenScale tweenScale = m_stats[1].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			tweenScale.ResetToBeginning();
		}
		);
	}

	// Gets called in prefab via TweenScale eventReceiver on gold panel
	public void CountGold()
	{
		LeanTween.value(this.gameObject, 0f, m_levelResult.EarnedSoftCurrency, STATS_TWEEN_TIME).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int newValue = (int)val;
			m_goldLabel.text = newValue.ToString();
		}
		).setOnComplete( ()=> 
		{
			LeanTween.cancelAll(false);

			// Panels 2 and 3 appear and tween together, so their callbacks run side by side.
			m_stats[2].SetActive(true);
			m_stats[3].SetActive(true);

			TweenScale tweenScale = m_stats[2].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			tweenScale.ResetToBeginning();

			tweenScale = m_stats[3].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			tweenScale.ResetToBeginning();
		}
		);

		// Update currency on top bar
		m_topBar.UpdateCurrency(ECurrencyType.SoftCurrency, m_levelResult.EarnedSoftCurrency, STATS_TWEEN_TIME);
	}

	// Gets called in prefab via TweenScale eventReceiver on exp panel
	public void CountExperience()
	{
		// Only counts the label up; CountLevel's completion reveals panel 4.
		LeanTween.value(this.gameObject, 0f, m_levelResult.EarnedExperience, STATS_TWEEN_TIME).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int newValue = (int)val;
			m_expLabel.text = newValue.ToString();
		}
		).setOnComplete( ()=> 
		{
			
		}
		);
	}

	// Gets called in prefab via TweenScale eventReceiver on level panel
	public void CountLevel()
	{
		// Animates the bar from the old experience total to the new one; when the total reaches
		// the requirement, the level label goes up once and the bar continues from the overflow.
		int playerLevel = m_levelResult.CurrentPlayerLevel;
		int nextLevelExp = SkillSystem.GetNextLevelExperience(playerLevel);
		int previousNextLevelExp = nextLevelExp;

		float expFrom = m_levelResult.CurrentExperience;
		float expTo = m_levelResult.CurrentExperience + m_levelResult.EarnedExperience;

		bool nextLevel = false;

		LeanTween.value(this.gameObject, expFrom, expTo, STATS_TWEEN_TIME).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int exp = (int)val;

			// Check if player reached next level (once: exp is not reduced before this test, and the award gives one level)
			if( !nextLevel && exp >= nextLevelExp )
			{
				playerLevel++;
				m_levelLabel.text = "Level: " + playerLevel.ToString();

				previousNextLevelExp = nextLevelExp;
				nextLevelExp = SkillSystem.GetNextLevelExperience(playerLevel);

				nextLevel = true;
			}

			if( nextLevel )
			{
				// e.g. requirement 100, next requirement 150, value 130: the bar shows 30 / 150 =
				// 0.2.
				exp -= previousNextLevelExp;
			}

			float barValue = (float)exp / (float)nextLevelExp;
			m_expBar.value = barValue;
		}
		).setOnComplete( ()=> 
		{
			m_stats[4].SetActive(true);

			TweenScale tweenScale = m_stats[4].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			tweenScale.ResetToBeginning();
		}
		);

		// Update exp on top bar
		m_topBar.UpdateExperience(m_levelResult.EarnedExperience);
	}

	// Gets called in prefab via TweenScale eventReceiver on base reward panel
	public void CountBaseReward()
	{
		int baseReward = m_levelResult.BaseReward;

		LeanTween.value(this.gameObject, 0f, baseReward, 1.0f).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int newValue = (int)val;
			m_baseRewardLabel.text = newValue.ToString();
		}
		).setOnComplete( ()=> 
		{
			m_stats[5].SetActive(true);

			TweenScale tweenScale = m_stats[5].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			tweenScale.ResetToBeginning();
		}
		);
	}

	// Gets called in prefab via TweenScale eventReceiver on health reward panel
	public void CountHealthReward()
	{
		// The percentage part stays fixed while only the amount after "= " counts up.
		GameDataLevelResult resultData = GameData.GetInstance().GetLevelResultData();
		float healthPercentage = (resultData.CurrentHealth / resultData.MaxHealth) * 100f;

		LeanTween.value(this.gameObject, 0f, resultData.HealthReward, 1.0f).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int newValue = (int)val;
			m_healthRewardLabel.text = (int)healthPercentage + "% = " + newValue.ToString();
		}
		).setOnComplete( ()=> 
		{
			m_stats[6].SetActive(true);

			TweenScale tweenScale = m_stats[6].GetComponent<TweenScale>();
			tweenScale.enabled = true;
			tweenScale.ResetToBeginning();
		}
		);
	}

	// Gets called in prefab via TweenScale eventReceiver on total reward panel
	public void DisplayTotalReward()
	{
		// Only reveals the last panel; no count runs here.
		m_stats[7].SetActive(true);

		TweenScale tweenScale = m_stats[7].GetComponent<TweenScale>();
		tweenScale.enabled = true;
		tweenScale.ResetToBeginning();
	}

	public void CountTotalReward()
	{
		GameDataLevelResult resultData = GameData.GetInstance().GetLevelResultData();
		// Ends the sequence: its completion shows the buttons, which can also start a tutorial and
		// show the video button.
		LeanTween.value(this.gameObject, 0f, resultData.RewardTotal, 1.0f).setIgnoreTimeScale(true).setOnUpdate( (float val) => 
		{
			int newValue = (int)val;
			m_totalRewardLabel.text = newValue.ToString();
		}
		).setOnComplete( ()=> 
		{
			// Activate continue button
			ShowButtons(true);
		}
		);

		// Update currency on top bar
		m_topBar.UpdateCurrency(ECurrencyType.HardCurrency, resultData.RewardTotal, STATS_TWEEN_TIME);
	}

	private void SetUpStars()
	{
		GameData gameData = GameData.GetInstance();
		GameDataLevel gameLevelData = gameData.GetLevelData();

		LevelDef levelDef = Game.GetInstance().GetSelectedLevelDef();
		// This is the wave stored before AwardPlayer advances it, e.g. wave 2 marks star 0 as
		// earned and star 1 as selected.
		int currWave = gameLevelData.GetCurrentWave(levelDef.GetID());

		// Every star is cleared first so nothing is left over from an earlier showing.
		for( int i = 0; i < m_stars.Length; i++ )
			m_stars[i].SetEmptyStar();

		// Stars of previous waves are set, the star of the current wave is selected
		switch( currWave )
		{
		case 1 :
			m_stars[0].SetSelectedStar();
			break;
			
		case 2 :
			m_stars[0].SetStar();
			m_stars[1].SetSelectedStar();
			break;
			
		case 3 :
			m_stars[0].SetStar();
			m_stars[1].SetStar();
			m_stars[2].SetSelectedStar();
			break;
		}

		// A completed level fills the third star, replacing the selected state that case 3 set.
		if( gameLevelData.IsLevelCompleted(levelDef.GetID()) )
		{
			m_stars[2].SetStar();
		}
	}

	private void ShowButtons(bool isShow = true)
	{
		GameData gameData = GameData.GetInstance();
		GameDataLevel gameLevelData = gameData.GetLevelData();

		m_restartButton.gameObject.SetActive(isShow);
		m_continueButton.gameObject.SetActive(isShow);
		// The video button always starts hidden and is turned on below only when a video is ready
		// and the feature is unlocked.
		m_videoAdButton.gameObject.SetActive(false);
		m_skipPanel.SetActive(!isShow);

		if( isShow )
		{
			if( m_isStatsShown == false )
			{
				// Tutorials run only while S1F1 is not completed: a wave 1 win, a wave 2 win or
				// any loss each reset their sequence so it can play again.
				if( gameLevelData.IsLevelCompleted("S1F1") == false )
				{
					TutorialManager tutManager = TutorialManager.GetInstance();

					// Continue in next wave after win
					if( m_levelResult.GameSucceeded )
					{
						int currWave = gameLevelData.GetCurrentWave("S1F1");

						if( currWave == 1 )
						{
							TutorialSequence seqToPlay = tutManager.GetTutorialSequence("tutorial2_forest1_continue");
							seqToPlay.Reset();

							tutManager.StartTutorial("tutorial2_forest1_continue");
						}
						else if( currWave == 2 )
						{
							TutorialSequence seqToPlay = tutManager.GetTutorialSequence("tutorial3_forest1_nextwave");
							seqToPlay.Reset();
							
							tutManager.StartTutorial("tutorial3_forest1_nextwave");
						}
					}
					// Restart in same wave after loss
					else
					{
						TutorialSequence seqToPlay = tutManager.GetTutorialSequence("tutorial4_forest1_restart");
						seqToPlay.Reset();
						
						tutManager.StartTutorial("tutorial4_forest1_restart");
					}
				}

				m_isStatsShown = true;
			}

			// Check to show video ad button
			if( SGAdvertising.RewardedVideo.IsAvailable() && gameData.IsFeatureUnlocked("RewardedVideos") )
			{
				// After a win the video is offered on every attempt.
				if( m_levelResult.GameSucceeded )
				{
					m_videoAdButton.gameObject.SetActive(true);
				}
				else if( m_attempts <= 3 )
				{
					// Only first 3 attempts for level revive
					m_videoAdButton.gameObject.SetActive(true);
				}
			}
		}

		// Organize buttons
		m_buttonsGrid.Reposition();
	}
}
