using com.ootii.Messages;
using System.Collections.Generic;
using UnityEngine;

/**
 *  @brief Scene class for worldmap (game where player can navigate beetween maps, maps represents levels)
 **/
public class GameScene_WorldMap : GameScene
{
	[SerializeField]
	protected Vector3 m_cameraPosition = Vector3.zero;

	[SerializeField]
	protected UITopBar m_topBar = null;

	[SerializeField]
	private GameObject m_devButton = null;

	/// \brief Heads up display
	[SerializeField]
	private GameObject m_hud = null;
	[SerializeField]
	private Animation m_hudAnim = null;
	[SerializeField]
	private string m_hudAnimShow = null;
	[SerializeField]
	private string m_hudAnimHide = null;

	/// \brief List which contains all MapLevel components which represents all maps (levels) in worldmap
	[SerializeField]
	protected MapLevel[] m_mapLevels;

	[SerializeField]
	protected GameObject[] m_fow;
	
	private bool m_isHideHUD = false;
	private bool m_isShowHUD = false;
	private static bool s_isWorldHUDShown = false;
	private static CameraMovement s_cameraMovement = null;

    /**
    * @brief OnEnable is called when scene is being show.
    **/
    public override void OnEnable() 
    {
        base.OnEnable();

		m_hud.SetActive(false);

		m_isHideHUD = false;
		m_isShowHUD = false;
		// Static flag shared by every world map instance; it is true only after the show animation
		// finishes.
		s_isWorldHUDShown = false;

		// Every fog child is re-enabled here; UpdateState below presumably clears the fog for each
		// level.
		for (int cnt2 = 0; cnt2 < m_fow.Length; cnt2++)
		{
			var fogGroup = m_fow[cnt2];
			
			for (int cnt1 = 0; cnt1 < fogGroup.transform.childCount; cnt1++) 
			{
				fogGroup.transform.GetChild(cnt1).gameObject.SetActive(true);
			}
		}
       
		GameData gameData = GameData.GetInstance();

        if (gameData == null)
		{
			return;
        }

		// This default position is applied first; the forest subclass may then restore the saved
		// position.
		m_camera.transform.position = m_cameraPosition;
        s_cameraMovement = m_camera.GetComponent<CameraMovement>();

		SetMapInputEnabled(false);

		if(SGDebug.IsDebugBuild() && !SGDebug.IsScreenshotMode())
		{
			m_devButton.SetActive(true);
		}
		else
		{
			m_devButton.SetActive(false);
		}

		if(m_topBar != null && m_topBar.gameObject.activeInHierarchy)
		{
			m_topBar.SetInteractable(true);
		}

        // Update map icons (fow etc) 
        for (int cnt = 0; cnt < m_mapLevels.Length; cnt++) 
		{
            m_mapLevels[cnt].UpdateState();
        }


		MessageDispatcher.AddListener("OnLoadingScreenFinished", OnLoadingScreenFinished, true);
		MessageDispatcher.AddListener("OnInterventionEnded", OnInterventionEnded, true);
		MessageDispatcher.AddListener("OnExitMenu", OnExitMenu, true);
    }

    /**
    * @brief OnDisable is called when scene is being hide.
    **/
    public override void OnDisable() 
    {
		MessageDispatcher.RemoveListener("OnLoadingScreenFinished", OnLoadingScreenFinished, true);
		MessageDispatcher.RemoveListener("OnInterventionEnded", OnInterventionEnded, true);
		MessageDispatcher.RemoveListener("OnExitMenu", OnExitMenu, true);

		// Save camera position
		var data = GameData.GetInstance();

		if(data == null || !data.IsGameSaveLoaded())
		{
			return;
		}

		GameDataLevel levelData = data.GetLevelData();
		// The camera position is saved on every hide, and it is restored only once S1F2 is
		// unlocked.
		levelData.SetCameraPosition(m_camera.transform.position);

		data.SaveGame();
    }

	/// <summary>
	/// Called when the scene is show.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
	}

	private void Update()
	{
		if(m_isHideHUD && !m_hudAnim.isPlaying)
		{
			m_hud.SetActive(false);

			SetMapInputEnabled(false);

			ShowMainMenu();

			s_isWorldHUDShown = false;

			m_isHideHUD = false;
		}

		if(m_isShowHUD && !m_hudAnim.isPlaying)
		{
			SetMapInputEnabled(true);

			CheckForInterventions();

			UIScreen.SetTopBar(m_topBar);

			s_isWorldHUDShown = true;

			m_isShowHUD = false;
		}
	}

	/// \brief Returns to main menu.
	public void GoToMainMenu()
	{
		HideHUD();
	}

	/// <summary>
	/// Called when user presses the DEV button. Used only in DEV mode.
	/// </summary>
	public void GoToDevMenu()
	{
		SetMapInputEnabled(false);

		GameSceneManager.GetInstance().ShowPopUp("UIScreen_DevMenu", null, null, OnReturnToWorld);
	}

	/// <summary>
	/// Opens the settings menu (popup).
	/// </summary>
	public void OpenSettings()
	{
		GameSceneManager.GetInstance().ShowPopUp("Popup_Settings", null, null, OnReturnToWorld);
	}

	public void ShowHUD()
	{
		m_hud.SetActive(true);

		m_hudAnim.Play(m_hudAnimShow);
		
		m_isShowHUD = true;
		m_isHideHUD = false;
	}

	public void HideHUD()
	{
		m_hudAnim.Play(m_hudAnimHide);
		
		m_isHideHUD = true;
		m_isShowHUD = false;
	}

    private void OnLoadingScreenFinished(IMessage message)
    {
		MasterAudio.StartPlaylist("MapMusic");
		
		if(!GameSceneManager.GetInstance().IsMainMenuActive())
		{
			bool bShowHUD = true;

			if(message.Data != null)
			{
				// The message may carry a bool to hide the HUD; a missing payload means show.
				bShowHUD = (bool)message.Data;
			}

			if(bShowHUD)
			{
				ShowHUD();
			}
		}
    }

	private void OnInterventionEnded(IMessage rMessage)
	{
		GameDataLevel levelData = GameData.GetInstance().GetLevelData();
		TutorialManager tutorialManager = TutorialManager.GetInstance();

		// Until S1F1 is completed, the enter-village tutorial is restarted from the beginning.
		if(!levelData.IsLevelCompleted("S1F1"))
		{
			TutorialSequence tutorialSequence = tutorialManager.GetTutorialSequence("tutorial1_forest1_enter_village1");
			tutorialSequence.Reset();

			tutorialManager.StartTutorial("tutorial1_forest1_enter_village1");
		}
		else
		{
			TutorialManager.GetInstance().CheckForTutorials();
		}

		SetMapInputEnabled(true);
	}

	private void OnExitMenu(IMessage rMessage)
	{
		ShowHUD();
	}

	// Callback for return to world. Refreshes the top bar and re-enables map input.
	private void OnReturnToWorld(SSController ctrl = null)
	{
		m_topBar.UpdateCurrency();
		m_topBar.UpdateExperience();

		SetMapInputEnabled(true);

		UIScreen.SetTopBar(m_topBar);

		CheckForInterventions();
	}

	public static void CheckForInterventions()
	{
		InterventionManager interventionManager = InterventionManager.GetInstance();

		if(!interventionManager.CheckForInterventions())
		{
			GameDataLevel levelData = GameData.GetInstance().GetLevelData();
			TutorialManager tutorialManager = TutorialManager.GetInstance();

			if(!levelData.IsLevelCompleted("S1F1"))
			{
				TutorialSequence tutorialSequence = tutorialManager.GetTutorialSequence("tutorial1_forest1_enter_village1");
				tutorialSequence.Reset();

				tutorialManager.StartTutorial("tutorial1_forest1_enter_village1");
			}
			else if(tutorialManager.CheckForTutorials())
			{
				SetMapInputEnabled(false);
			}
		}
		else
		{
			// An intervention that started takes the map input.
			SetMapInputEnabled(false);
		}
	}

	private void ShowMainMenu()
	{
		SGSceneManager.GetInstance().ShowMenu();
	}

	public static void SetMapInputEnabled(bool isEnabled)
	{
		// Does nothing until a world map has been enabled and has stored its camera.
		if(s_cameraMovement == null)
		{
			return;
		}

		if(isEnabled)
		{
			GameDataLevel levelData = GameData.GetInstance().GetLevelData();
			InterventionManager interventionManager = InterventionManager.GetInstance();
			TutorialManager tutorialManager = TutorialManager.GetInstance();

			bool isMapInputEnabled = true;

			// Enabling requests are refused while no profile is loaded, before S1F2 is unlocked,
			// before the forest1 dialog9 sequence is completed, while the main menu is open, or
			// while an intervention or tutorial is active. A refused enable never disables the
			// input; it leaves the current state as it is.
			if(levelData == null || !levelData.IsLevelUnlocked("S1F2"))
			{
				isMapInputEnabled = false;
			}
			else if(!interventionManager.IsInterventionCompleted("forest1_dialog9_seq") && interventionManager.IsEnabled)
			{
				isMapInputEnabled = false;
			}
			
			if(SGSceneManager.GetInstance().IsMainMenuActive())
			{
				isMapInputEnabled = false;
			}
			
			if((interventionManager.IsIntereventionActive() && interventionManager.IsEnabled) || (tutorialManager.IsTutorialActive() && tutorialManager.IsEnabled))
			{
				isMapInputEnabled = false;
			}

			if(isMapInputEnabled)
			{
				s_cameraMovement.SetEnabled(true);
			}
		}
		else
		{
			s_cameraMovement.SetEnabled(false);
		}
	}

	public static bool IsHUDShown()
	{
		return s_isWorldHUDShown;
	}
}
