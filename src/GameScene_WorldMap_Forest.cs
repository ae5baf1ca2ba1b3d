/*
 * Extends the world map scene for the forest. After the base setup it hides both gates, then stops
 * if no save is loaded. Otherwise it restores the saved camera position at the configured height
 * once S1F2 is unlocked, and shows each gate only when its region is unlocked and its S1F7 branch
 * level is completed. Finally it resets or completes the shop-entry tutorial sequences.
 */
using UnityEngine;

/**
 * @brief Represents World map for Forest 
 **/
public class GameScene_WorldMap_Forest : GameScene_WorldMap 
{
	[SerializeField]
	private GameObject m_gateSwamp = null;

	[SerializeField]
	private GameObject m_gateDesert = null;

	public override void OnEnable()
	{
		base.OnEnable();

		m_gateSwamp.SetActive(false);
		m_gateDesert.SetActive(false);

		GameData gameData = GameData.GetInstance();

		if(gameData == null || !gameData.IsGameSaveLoaded())
		{
			return;
		}

		GameDataLevel levelData = gameData.GetLevelData();

		// Restore camera position
		if(levelData.IsLevelUnlocked("S1F2"))
		{
			Vector3 cameraPosition = levelData.GetCameraPosition();
			cameraPosition.y = m_cameraPosition.y;

			m_camera.transform.position = cameraPosition;
		}

		if(levelData.IsLevelUnlocked("S2S1") && levelData.IsLevelCompleted("S1F7A"))
		{
			m_gateSwamp.SetActive(true);
		}

		if(levelData.IsLevelUnlocked("S3D1") && levelData.IsLevelCompleted("S1F7B"))
		{
			m_gateDesert.SetActive(true);
		}

		TutorialManager tutorialManager = TutorialManager.GetInstance();
	
		// While the first spell is not bought, the skills-entry sequence is reset. Otherwise,
		// while the first bow is not bought, the weapons-shop sequence is reset unless weapon 1 is
		// already owned, in which case it is marked completed.
		if(!tutorialManager.IsTutorialCompleted("tutorial8_forest1_buy_first_spell"))
		{
			TutorialSequence buyFirstSpellTutorial = tutorialManager.GetTutorialSequence("tutorial5_forest1_enter_skills");
			buyFirstSpellTutorial.Reset();
		}
		else if(!tutorialManager.IsTutorialCompleted("tutorial12_forest3_buy_first_bow"))
		{
			TutorialSequence buyFirstBowTutorial = tutorialManager.GetTutorialSequence("tutorial11_forest3_enter_weapons_shop");

			if(!GameData.GetInstance().GetInventory().HasWeapon(1))
			{
				buyFirstBowTutorial.Reset();
			}
			else
			{
				InterventionManager.GetInstance().SetInterventionCompleted("tutorial11_forest3_enter_weapons_shop");
			}
		}
	}
}
