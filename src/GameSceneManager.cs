/*
 * Moves the game between scenes through the loading screen. Each public entry point sets up
 * UIScreen_Loading (tip visibility, click-to-exit, which scene to load and a callback) and then
 * calls ShowLoadingScreen, so callbacks are registered before the screen appears. LoadMainMenu
 * puts all game-data loading into LoadGame, which runs once loading has started and chooses the
 * first world scene from the save state. The finishing callbacks destroy the inactive main menu
 * scene and preload the popups the next scene needs.
 */
using UnityEngine;
using SG;

public class GameSceneManager : SGSceneManager 
{
	public GameSceneManager()
   	{
   	}

	public void LoadMainMenu()
	{
		// LoadGame runs only after the loading screen reports that it has started, so data
		// initialisation happens behind that screen.
		UIScreen_Loading.SetOnLoadingStarted(new EventDelegate(LoadGame));
		UIScreen_Loading.SetShowTip(false);
		ShowLoadingScreen();
	}

	public void GoToGameplayScene(LevelDef levelDefinition, bool destroyInactiveScenes = true)
	{
		UIScreen_Loading.SetShowTip(true);
		UIScreen_Loading.SetClickToExit(true);
		UIScreen_Loading.LoadScene(levelDefinition.SceneID, levelDefinition);
		// RestartGameplayScene passes false here, so a restart registers no finish callback of its
		// own.
		if (destroyInactiveScenes == true)
		{
			UIScreen_Loading.SetOnLoadingFinished(new EventDelegate(OnGameplayLoadingFinished));
		}
		ShowLoadingScreen();
	}
	
	public void RestartGameplayScene(LevelDef levelDefinition)
	{
		GoToGameplayScene(levelDefinition, false);
	}
	
	public void GoToWorldScene()
	{
		UIScreen_Loading.SetShowTip(true);
		UIScreen_Loading.SetClickToExit(true);
		string worldID = GameData.GetInstance().GetLevelData().GetCurrentWorld();
		UIScreen_Loading.LoadScene(worldID);
		UIScreen_Loading.SetOnLoadingFinished(new EventDelegate(OnWorldLoadingStarted));
		ShowLoadingScreen();
	}

	private void LoadGame()
	{
		GameData gameData = GameData.GetInstance();

		gameData.Initialise();
		gameData.LoadAssets();
		gameData.LoadGameData();

		PreLoadScene("UIScreen_ShopSkills");
		PreLoadScene("UIScreen_ShopWeapons");
		PreLoadScene("Popup_Dialog");
		PreLoadScene("Popup_LevelPreview");
		PreLoadScene("Popup_Settings");
		PreLoadScene("Popup_Simple");

		// Main menu loading waits until the loading screen deactivates, after the world scene
		// below has loaded.
		UIScreen_Loading.SetOnScreenDeactive(new EventDelegate(OnMainMenuFinishedLoading));

		// A returning player has the save loaded and resumes in the saved current world; a
		// first-time player starts in Scene_Forest.
		if (gameData.IsFirstPlayer() == false)
		{
			gameData.LoadGameSave();
			UIScreen_Loading.LoadScene(gameData.GetLevelData().GetCurrentWorld());
		}
		else
		{
			UIScreen_Loading.LoadScene("Scene_Forest");
		}
	}

	private void OnWorldLoadingStarted()
	{
		DestroyInactiveScenes("UIScreen_MainMenu");
		PreLoadScene("UIScreen_ShopSkills");
		PreLoadScene("UIScreen_ShopWeapons");
		PreLoadScene("Popup_Dialog");
		PreLoadScene("Popup_LevelPreview");
		PreLoadScene("Popup_Settings");
		PreLoadScene("Popup_Simple");
	}
	
	private void OnGameplayLoadingFinished()
	{
		DestroyInactiveScenes("UIScreen_MainMenu");
		PreLoadScene("Popup_LevelResults");
		PreLoadScene("Popup_PauseMenu");
		PreLoadScene("Popup_Dialog");
	}

	private void OnMainMenuFinishedLoading()
	{
		LoadMenu("UIScreen_MainMenu");
	}

	/// <summary>
	/// Casts the base class's shared instance with "as", so the result is null when that instance
	/// is not a GameSceneManager.
	/// </summary>
	public static GameSceneManager GetInstance()
	{
		return m_Instance as GameSceneManager;
	}
}
