/*
 * Pause popup over gameplay that resumes, restarts or exits the level passed to OnSet, and shows
 * developer buttons only in debug builds. WinLevel credits one reward per unit of the current wave
 * into the level result and then ends the game as won.
 */
using UnityEngine;

public class Popup_PauseMenu : Popup_Settings 
{
	[SerializeField] private GameObject[] m_devButtons			= null;

	private LevelDef m_levelDef									= null;

	//--------------------------------- METHODS / PUBLIC -------------------------------------------

	public override void OnEnable()
	{
		base.OnEnable();

		// Visibility is set on every enable, so the developer buttons follow the build type.
		if( SGDebug.IsDebugBuild() )
		{
			for( int i = 0; i < m_devButtons.Length; i++ )
			{
				m_devButtons[i].SetActive(true);
			}
		}
		else
		{
			for( int i = 0; i < m_devButtons.Length; i++ )
			{
				m_devButtons[i].SetActive(false);
			}
		}
	}

	public override void OnSet(object data)
	{
		base.OnSet(data);
		// The popup's data must be the LevelDef that RestartGame reloads; data of any other type
		// makes the cast throw.
		m_levelDef = (LevelDef)data;
	}

	public void ResumeGame()
	{
		Game.GetInstance().ResumeGame();
		
		Close();
	}

	public void RestartGame()
	{
		Game.GetInstance().OnRestart();

		GameSceneManager.GetInstance().GoToGameplayScene(m_levelDef, true);
		
		Close();
	}

	public void ExitGame()
	{
		Game.GetInstance().OnExit();
		
		Close();

		GameSceneManager.GetInstance().GoToWorldScene();
	}

	public void WinLevel()
	{
		Wave wave = Game.GetInstance().GetCurrentWave();
		for( int i = 0; i < wave.TotalUnits; i++ )
		{
			AIEnemy enemy = wave.EasyUnits[0].GetComponent<AIEnemy>();
			AddRewardForKill(enemy);
		}
		
		Game.GetInstance().ResumeGame();
		Game.GetInstance().OnGameEnd(true);
		
		Close();
	}

	private void AddRewardForKill(AIEnemy enemy)
	{
		GameDataPlayer gameDataPlayer = GameData.GetInstance().GetPlayerData();
		GameDataLevelResult gameDataLevelResult = GameData.GetInstance().GetLevelResultData();
		
		bool hasCurrencyBonus = gameDataPlayer.HasSkill(SkillSystem.ID_SKILL_GOLD_HUNTER);
		int enemySoftCurr = enemy.SoftCurrencyReward;
		
		if( hasCurrencyBonus )
		{
			float currencyBonus = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_GOLD_HUNTER);
			// The skill adds a truncated percentage, e.g. 15 gold with a value of 20 gives 15 + 3
			// = 18.
			enemySoftCurr += (int)((enemySoftCurr * currencyBonus) / 100f);
		}
		
		gameDataLevelResult.EarnedSoftCurrency += enemySoftCurr;
		gameDataLevelResult.EarnedExperience += enemy.ExpReward;
	}
}
