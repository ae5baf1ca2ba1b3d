/*
 * Makes a world-map village tappable and shows its progress. UpdateState reads saved level data to
 * toggle the lock, the progress panel, the fog objects and three star markers. OnMouseDown and
 * OnMouseUp treat a press as a tap only when the pointer moved at most TAP_RADIUS pixels;
 * CanEnterVillage then checks each blocker before OpenPopup shows the level preview.
 * m_isPopupDisplayed, cleared by the popup's close callback, stops this village from opening a
 * second preview.
 */
using UnityEngine;
using SG;


public class MapLevel : MonoBehaviour 
{
	/// <summary>
	/// Largest screen-pixel distance between press and release that still counts as a tap, so
	/// dragging the camera does not open the level.
	/// </summary>
	private const float TAP_RADIUS = 5;

	[SerializeField] private LevelDef m_levelDef;
	[SerializeField] private LevelDef m_adjacentLevel;
	[SerializeField] private GameObject[] m_stars;
	[SerializeField] private GameObject m_progressPanel;
	[SerializeField] private GameObject m_lock;
	[SerializeField] private GameObject[] m_fow;
	[SerializeField] private BaseTutorial m_tutorial;

	private bool m_isPopupDisplayed;
	private CameraMovement m_cameraMovement;
	private Vector3 m_tapPosition;

	/// <summary>
	/// Cached on enable so CanEnterVillage can refuse taps while the camera is moving.
	/// </summary>
	void OnEnable()
	{
		m_cameraMovement = Camera.main.GetComponent<CameraMovement>();
	}

	void OnMouseDown()
	{
		m_tapPosition = Input.mousePosition;
	}

	void OnMouseUp()
	{
		if (Vector3.Distance(m_tapPosition, Input.mousePosition) <= TAP_RADIUS && CanEnterVillage() == true)
		{
			OpenPopup();

			if (m_tutorial != null)
			{
				m_tutorial.FinishTutorial();
			}
		}
	}

	public void UpdateState()
	{
		if (m_levelDef != null)
		{
			GameData gameData = GameData.GetInstance();

			if (gameData == null)
			{
				return;
			}
			
			GameDataLevel levelData = gameData.GetLevelData();
			int currentWave = 0;
			bool isLevelUnlocked = false;
			bool isLevelCompleted = false;

			if (levelData != null)
			{
				currentWave = levelData.GetCurrentWave(m_levelDef.GetID());
				isLevelUnlocked = levelData.IsLevelUnlocked(m_levelDef.GetID());
				isLevelCompleted = levelData.IsLevelCompleted(m_levelDef.GetID());
			}
			else if (m_levelDef.name == "S1F1")
			{
				currentWave = 1;
				isLevelUnlocked = true;
			}

			if (isLevelUnlocked == true)
			{
				m_lock.SetActive(false);
				m_progressPanel.SetActive(true);

				if (m_fow != null)
				{
					HideFOW();
				}
				
				// Stars follow progress: wave 2 or higher lights the first, exactly wave 3 lights
				// the second, and completion lights the third; e.g. wave 2 and not completed shows
				// one star.
				if (currentWave >= 2)
				{
					m_stars[0].SetActive(true);
				}
				else
				{
					m_stars[0].SetActive(false);
				}
				
				if (currentWave == 3)
				{
					m_stars[1].SetActive(true);
				}
				else
				{
					m_stars[1].SetActive(false);
				}

				if (isLevelCompleted == true)
				{
					m_stars[2].SetActive(true);
				}
				else
				{
					m_stars[2].SetActive(false);
				}
			}
			else
			{
				m_lock.SetActive(true);
				m_progressPanel.SetActive(false);
			}
		}
	}

	public void HideFOW()
	{
		for (int i = 0; i < m_fow.Length; ++i)
		{
			m_fow[i].SetActive(false);
		}
	}

	private bool CanEnterVillage()
	{
		SGSceneManager sceneManager = SGSceneManager.GetInstance();
		TutorialManager tutorialManager = TutorialManager.GetInstance();
		InterventionManager interventionManager = InterventionManager.GetInstance();
		GameData gameData = GameData.GetInstance();
		GameDataLevel levelData = GameData.GetInstance().GetLevelData();

		if (gameData.IsGameSaveLoaded() == false)
		{
			return false;
		}

		if (m_cameraMovement != null && m_cameraMovement.IsMoving() == true)
		{
			return false;
		}

		if (sceneManager.IsAnyPopUpActive() == true)
		{
			return false;
		}

		if (sceneManager.IsMainMenuActive() == true)
		{
			return false;
		}

		if (GameScene_WorldMap.IsHUDShown() == false)
		{
			return false;
		}

		// Before S1F1 is completed and while tutorials are enabled, entry is allowed only during
		// the enter-village tutorial step.
		if (levelData.IsLevelCompleted("S1F1") == false && tutorialManager.IsEnabled == true && tutorialManager.IsTutorialActive("Tutorial_Scene_Forest_EnterVillage1") == false)
		{
			return false;
		}

		// Blocks entry while either shop-button tutorial is showing.
		if (tutorialManager.IsTutorialActive("Tutorial_UIScreen_World_PressButton_WeaponsShop") == true || tutorialManager.IsTutorialActive("Tutorial_UIScreen_World_PressButton_SkillsShop") == true)
		{
			return false;
		}

		if (interventionManager.IsIntereventionActive() == true)
		{
			return false;
		}

		return true;
	}

	private void OpenPopup()
	{
		GameSceneManager sceneManager = GameSceneManager.GetInstance();

		// Checks both the scene manager and the local flag, so a repeated tap cannot open a second
		// preview.
		if (sceneManager.IsPopUpActive("Popup_LevelPreview") == false && m_isPopupDisplayed == false)
		{
			GameData gameData = GameData.GetInstance();
			GameDataLevel levelData = gameData.GetLevelData();

			// A locked level plays no click sound and opens nothing.
			if (levelData.IsLevelUnlocked(m_levelDef.GetID()) == true)
			{
				MasterAudio.PlaySound("button_click");
				
				sceneManager.ShowPopUp("Popup_LevelPreview", m_levelDef, null, OnPopupClosed);
				m_isPopupDisplayed = true;
			}
		}
	}

	/// <summary>
	/// Close callback registered in OpenPopup; clearing the flag allows the preview to open again.
	/// </summary>
	private void OnPopupClosed(SSController ctrl)
	{
		m_isPopupDisplayed = false;
	}
}
