using com.ootii.Messages;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * @brief The Game object
 **/
public class Game : MonoBehaviour
{
	/// \brief EnemySpawner component (needs to be assigned)
	[SerializeField]
	private EnemySpawner m_spawner = null;

	/// \brief Castle GameObject (needs to be assigned)
	[SerializeField]
	private Castle m_castle = null;

	/// \brief MineSpawner component (needs to be assigned)
	[SerializeField]
	private MineSpawner m_mineSpawner = null;

	/// \brief Player GameObject (needs to be assigned)
	[SerializeField]
	private Player m_player = null;

	/// \brief List which contains all GameObjects of units which are currently alive
	private List<GameObject> m_enemies = new List<GameObject>();

	/// \brief Selected LevelDef which defines current level
	private LevelDef m_selectedLevelDef = null;

	/// \brief Represents the state of this GameObject
	private enum EState
	{
		None = 0,
		Started,
		Running,
		Paused,
		Ended
	}
	private EState m_state = EState.None;

	/// \brief Maximum number of enemies that has to be killed before level is completed
	private int m_enemiesToKill = 0;

	/// \brief Current number of killed enemies
	private int m_killedEnemies = 0;
	
	/// \brief Currently active Wave
	Wave m_currentWave = null;

	/// \brief Indicates if shooting tutorial is completed in current game session
	private bool m_shootingTutorialEnded = false;

	private bool m_isBossFight = false;

	// Singleton
	private static Game s_instance = null;

	/// \brief This function is automatically called by Unity during initialization of the current scene
	/// \details Functions initializes singleton instance of the Game.
	private void Awake()
	{
		// Last Awake wins: a second Game in the loaded scenes replaces the instance returned by
		// GetInstance.
		s_instance = this;
	}

	/// \brief This functions is automatically called each frame.
	private void Update()
	{
        // Nothing is checked before OnEnter has run or while paused; Reset clears the level, so
        // after OnExit or OnRestart this returns every frame.
        if (m_spawner == null ||
			m_selectedLevelDef == null ||
			m_state == Game.EState.Paused ||
			m_state == EState.None)
        {
            return;
        }

		// Defeat is detected only from Running, so a health drop during the Started delay or after
		// the end does not call OnGameEnd again.
		if(m_player.CurrentHealth < 1.0f && m_state != EState.Ended && m_state == EState.Running)
		{
			OnGameEnd(false);
		}
	}
	
	/// \brief This function is called externally to enter the game.
	/// @param[in] levelDef is a definiton of currently selected level
	public void OnEnter(LevelDef levelDef)
	{
		m_selectedLevelDef = levelDef;

		m_castle.Initialise();

		GameData gameData = GameData.GetInstance();

		// Wave numbers are 1-based: wave 1 reads GetWaves()[0]. A stored wave of 0 or above the
		// array length throws here.
		int waveNumber = gameData.GetLevelData().GetCurrentWave(m_selectedLevelDef.GetID());

		m_currentWave = m_selectedLevelDef.GetWaves()[waveNumber-1];
		
		m_spawner.Wave = m_currentWave;

		m_spawner.SetEnemySpawnedCallback(OnEnemySpawned);

		GameObject bossPrefab = m_selectedLevelDef.GetBossPrefab();

		// The boss appears only on wave 3 of a level not yet completed, so replaying a completed
		// level never brings the boss back.
		if (bossPrefab != null && waveNumber == 3 && !gameData.GetLevelData().IsLevelCompleted(m_selectedLevelDef.GetID()))
		{
			m_spawner.SetBoss(bossPrefab, m_selectedLevelDef.GetBossTimeToSpawn());

			m_isBossFight = true;
		}
		else
		{
			m_isBossFight = false;
		}

		GameDataPlayer playerData = gameData.GetPlayerData();

		// Without player data the method returns before the kill counters and state are set, so
		// the state stays None and Update keeps returning.
		if(playerData == null)
		{
			return;
		}

		// The trap mines skill upgrades the mine spawner. Its damage is written to the shared mine prefab, so
		// every later mine spawned from it has this value.
		if(playerData.HasSkill(SkillSystem.ID_SKILL_TRAP_MINES))
		{
			m_mineSpawner.MinesPerSpawn = 2;
			m_mineSpawner.MaxMines = 20;
			m_mineSpawner.SpawnTime = 13.0f;
			m_mineSpawner.GetMinePrefab().Damage = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_TRAP_MINES);
		}

		// This is the starting target only; OnEnemySummoned raises it for each summoned unit.
		m_enemiesToKill = m_currentWave.TotalUnits;

		m_killedEnemies = 0;

		m_state = Game.EState.Started;
	}

	/// \brief Reset all variables and spawner. Used for reopening this game object.
	public void OnExit()
	{
		Reset();

		Time.timeScale = 1.0f;

		// Stops DelayedInit and DisplayResults, so a pending spawn start or results popup cannot
		// fire after leaving.
		StopAllCoroutines();

		MessageDispatcher.SendMessage("OnGameExit");
	}

	/// \brief Reset all variables and spawner. Used for reopening this game object.
	public void OnRestart()
	{
		Reset();

		Time.timeScale = 1.0f;
	}

	/// \brief Pause game. Stop spawning, time scale set to 0
	public void PauseGame(SSController ctrl = null)
	{
		if(m_state == EState.None)
		{
			return;
		}

		m_spawner.PauseSpawning();

		m_state = Game.EState.Paused;

		// A time scale of 0 also freezes WaitForSeconds in the coroutines of this object until
		// ResumeGame.
		Time.timeScale = 0.0f;
	}

	/// \brief Resume game. Resume spawning, time scale set fo 1
	public void ResumeGame()
	{
		if(m_state == EState.None)
		{
			return;
		}

		m_state = Game.EState.Running;

		Time.timeScale = 1.0f;

		m_spawner.ResumeSpawning();
	}

	/// \brief This functions is called externally from custom event system if game ended.
	/// \details Internaly it selects current GameData singleton and changes data to current data for correct game state saving.
	/// @param[in] succeeded indicates whether player succeeded.
	public void OnGameEnd(bool succeeded)
	{
		GameData gameData = GameData.GetInstance();
		GameDataLevelResult gameDataLevelResult = gameData.GetLevelResultData();
		GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
		GameDataLevel gameDataLevel = gameData.GetLevelData();
		int waveNumber = gameDataLevel.GetCurrentWave(m_selectedLevelDef.GetID());

		m_mineSpawner.StopSpawning();
		
		gameDataLevelResult.GameSucceeded = succeeded;

		if (m_isBossFight)
		{
			// A boss fight always uses reward slot 3. Otherwise wave N uses slot N-1, so slots 0
			// to 2 match waves 1 to 3.
			gameDataLevelResult.BaseReward = m_selectedLevelDef.GetReward(3);
		}
		else
		{
			gameDataLevelResult.BaseReward = m_selectedLevelDef.GetReward(waveNumber-1);
		}

		// Health is truncated to a whole percent, for example 74.9 of 100 gives 74. Only an exact
		// 100 gives the full bonus.
		int healthMultiplier = (int)((m_player.CurrentHealth / m_player.MaxHealth) * 100.0f);

		// Bonus tiers as a share of BaseReward: 100% health gives 100%, 75% or more gives 75%, 50%
		// or more gives 50%, 25% or more gives 25%, and any health above 0 gives 10%. With
		// BaseReward 40 and 60% health, the bonus is 20.
		if (healthMultiplier == 100)
		{
			gameDataLevelResult.HealthReward = gameDataLevelResult.BaseReward;
		}
		else if (healthMultiplier >= 75)
		{
			gameDataLevelResult.HealthReward = (int)(75.0f * gameDataLevelResult.BaseReward / 100.0f);
		}
		else if (healthMultiplier >= 50)
		{
			gameDataLevelResult.HealthReward = (int)(50.0f * gameDataLevelResult.BaseReward / 100.0f);
		}
		else if (healthMultiplier >= 25)
		{
			gameDataLevelResult.HealthReward = (int)(25.0f * gameDataLevelResult.BaseReward / 100.0f);
		}
		else if (healthMultiplier > 0)
		{
			gameDataLevelResult.HealthReward = (int)(10.0f * gameDataLevelResult.BaseReward / 100.0f);
		}
		else
		{
			gameDataLevelResult.HealthReward = 0;
			// With zero health there is no bonus and the base reward is halved; integer division
			// gives 41 / 2 = 20.
			gameDataLevelResult.BaseReward /= 2;
		}

		gameDataLevelResult.CurrentHealth = m_player.CurrentHealth;
		gameDataLevelResult.MaxHealth = m_player.MaxHealth;
		gameDataLevelResult.CurrentExperience = gameDataPlayer.Experience;
		gameDataLevelResult.CurrentPlayerLevel = gameDataPlayer.GetLevel();
		gameDataLevelResult.EnemiesKilled = m_killedEnemies;
		gameDataLevelResult.RewardMultiplier = gameDataPlayer.GetHardCurrencyRewardMultiplier();
		// For example (40 + 20) * 1.5 = 90. The multiplied sum is truncated to an int.
		gameDataLevelResult.RewardTotal = (int)((gameDataLevelResult.BaseReward + gameDataLevelResult.HealthReward) * gameDataLevelResult.RewardMultiplier);
		// Scales the currency gathered in OnEnemyDied. It runs once per OnGameEnd call, so a
		// second call would apply the multiplier again.
		gameDataLevelResult.EarnedSoftCurrency = (int)(gameDataLevelResult.EarnedSoftCurrency * gameDataPlayer.GetSoftCurrencyRewardMultiplier());
		gameDataLevelResult.EarnedExperience = (int)(gameDataLevelResult.EarnedExperience * gameDataPlayer.GetExperienceRewardMultiplier());
		
		// Setting Ended stops OnEnemyDied from counting further deaths, and stops Update from
		// reporting a second defeat.
		m_state = Game.EState.Ended;
	
		// DisplayResults always gets true, whatever the outcome was.
		StartCoroutine(DisplayResults(true));

		if(!SGDebug.IsDebugBuild())
		{
			Fabric.Answers.Answers.LogLevelEnd("Level " + m_selectedLevelDef.GetID(), 0.0, succeeded, null);
		}

		MessageDispatcher.SendMessage("OnGameEnded");
	}

	/// \brief This function is called externally when level starts.
	public void OnGameStarted()
	{
		GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();

		// The 0.5 s wait uses scaled time, so a pause during the wait delays the spawn start.
		StartCoroutine(DelayedInit(0.5f));

		m_mineSpawner.StartSpawning();

		MasterAudio.FireCustomEvent("OnGameStarted", this.transform.position);

        SGAdvertising.RewardedVideo.Load();

		MessageDispatcher.SendMessage("OnGameStarted");
	}

	private IEnumerator DelayedInit(float delay)
	{
		yield return new WaitForSeconds(delay);

		InterventionManager interventionsManager = InterventionManager.GetInstance();

		// On the first play of the shooting tutorial, shooting stays off until that dialog ends.
		// In every other case it is enabled at once.
		if(!m_shootingTutorialEnded && !interventionsManager.IsInterventionCompleted("forest1_dialog2_seq"))
		{
			interventionsManager.AddOnInterventionEnd("forest1_dialog2b_adonia", OnInterventionEnd);
			
			m_shootingTutorialEnded = true;
		}
		else
		{
			OnInterventionEnd();
		}
		
		m_spawner.StartSpawning(0.0f);

		// Running starts only after this delay; deaths before it are ignored by OnEnemyDied.
		m_state = EState.Running;
	}

	private void OnInterventionEnd()
	{
		m_player.SetShootingEnabled(true);
	}

	/// \brief Functions is called on Spawner.EnemySpawnedCallback to pass GameObject of currently spawned enemy.
	/// @param[in] enemy is a GameObject of currently spawned enemy.
	public void OnEnemySpawned(GameObject enemy)
	{
		m_enemies.Add (enemy);
	}

	/// \brief Function is called when an enemy is summoned. Adds it to the enemy list and increases the number of enemies to kill.
	/// @param[in] enemy is a GameObject of currently spawned enemy (summoned).
	public void OnEnemySummoned(GameObject enemy)
	{
		m_enemies.Add (enemy);

		// Summoned units are not counted by the spawner, so they are added to the kill target
		// here.
		m_enemiesToKill++;
	}

	/// \brief This function is called when enemy dies.
	/// @param[inout] enemy is a AIEnemy of currently enemy which died.
	public void OnEnemyDied(AIEnemy enemy)
	{
		// Kills outside Running give no reward and are not counted.
		if (m_state != Game.EState.Running) 
		{
			return;
		}

		GameData gameData = GameData.GetInstance();
		GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
		GameDataLevelResult gameDataLevelResult = gameData.GetLevelResultData();

		int softCurrencyReward = enemy.SoftCurrencyReward;

		gameDataLevelResult.EarnedSoftCurrency += softCurrencyReward;
		gameDataLevelResult.EarnedExperience += enemy.ExpReward;

		m_enemies.Remove(enemy.gameObject);
		
		m_killedEnemies++;
		
		// Victory needs both an empty list and a finished spawner; a list that is empty between
		// spawns does not end the level.
		if (m_enemies.Count <= 0 && m_spawner.IsFinished())
		{
			OnGameEnd(true);
		}
	}

	/// \brief This coroutine is called externally to display results.
	/// @param[in] succeeded indicates whether player succeeded.
	public IEnumerator DisplayResults(bool succeeded)
	{	
		MessageDispatcher.SendMessage("OnShowGameResults");

		yield return new WaitForSeconds(0.5f);
		
		// PauseGame is passed as the popup callback and freezes time once the results are shown.
		GameSceneManager.GetInstance().ShowPopUp("Popup_LevelResults", null, PauseGame);
	}

	/// \brief Selects current GameData singleton and clears current result data. Sets enemies to kill to 0. Stops spawning, clears level def and enemy list.
	private void Reset()
	{
		GameData gameData = GameData.GetInstance();
		GameDataLevelResult gameDataLevelResult = gameData.GetLevelResultData();

		gameDataLevelResult.Clear();

		m_enemiesToKill = 0;
		m_state = EState.None;

		m_spawner.StopSpawning();

		m_selectedLevelDef = null;

		m_enemies.Clear();
	}

	/// \brief Getter for currently selected LevelDef
	/// \return selected LevelDef
	public LevelDef GetSelectedLevelDef()
	{
		return m_selectedLevelDef;
	}

	/// \brief Getter for enemy list.
	/// \return Current enemy list.
	public List<GameObject> GetEnemies()
	{
		return m_enemies;
	}

	/// \brief Returns all enemies which are in specified range in specified point
	/// @param[in] distance represents a range from a point.
	/// @param[in] point represents a central point of the range.
	/// \return List<AIEnemy> which contains all enemies which are detected at the given distance and with the given point
	public List<AIEnemy> GetClosestEnemies(Vector3 point, float distance)
	{
		List<AIEnemy> closestEnemies = new List<AIEnemy>();
		
		for (int cnt = 0; cnt < m_enemies.Count; cnt++) 
		{
			GameObject enemy = m_enemies[cnt];

			if(enemy == null)
			{
				continue;
			}

			if(Vector3.Distance(point, enemy.transform.position) <= distance)
			{
				// The entry is null when the object has no AIEnemy component.
				closestEnemies.Add(enemy.GetComponent<AIEnemy>());
			}
		}

		return closestEnemies;
	}

	/// \brief Returns if a current game is paused.
	/// \return Whether the state is equal to paused.
	public bool IsGamePaused()
	{
		return m_state == EState.Paused;
	}

	/// \brief Returns if a current game is running.
	/// \return Whether the state is equal to running.
	public bool IsGameRunning()
	{
		return m_state == EState.Running;
	}

	/// \brief Returns if a current game is ended.
	/// \return Whether the state is equal to ended.
	public bool IsGameEnded()
	{
		return m_state == EState.Ended;
	}

	/// \brief Returns if a current game is started.
	/// \return Whether the state is equal to started.
	public bool IsGameStarted()
	{
		return m_state == EState.Started;
	}
	/// \brief Returns current castle
	/// \return current castle
	public Castle GetCastle()
	{
		return m_castle;
	}
	/// \brief Returns how many enemies should be killed to clear level
	/// \return Number of enemies that has to be killed
	public int GetNumberEnemiesToKill()
	{
		return m_enemiesToKill;
	}
	
	/// \brief Gets the number killed enemies already.
	/// \return The number killed enemies already.
	public int GetNumberKilledEnemies()
	{
		return m_killedEnemies;
	}

	/// \brief Gets the number spawned enemies already.
	/// \return The number spawned enemies already.
	public int GetNumberSpawnedEnemies()
	{
		return m_spawner.GetAmountSpawnedUnits();
	}

	/// \brief Gets the wave spawn time.
	/// \return The wave spawn time.
	public float GetWaveSpawnTime()
	{
		return m_currentWave.SpawnTime;
	}

	/// \brief Gets current wave configuration
	/// \return The current wave configuration
	public Wave GetCurrentWave()
	{
		return m_currentWave;
	}

	/// \brief Gets the player.
	/// \return The player.
	public Player GetPlayer()
	{
		return m_player;
	}

	/// \brief Gets the singleton instance.
	/// \return The singleton instance of the Game object.
	public static Game GetInstance()
	{
		return s_instance;
	}
}
