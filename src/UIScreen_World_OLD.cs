/*
 * Configures the world navigation screen on enable. It shows the skills and weapons shop buttons
 * only for unlocked features and re-lays out the button grid, shows a dev button in debug builds,
 * and resets the next pending shop tutorial. OnShow routes the top bar's back button to closing
 * this screen.
 */
using UnityEngine;

public class UIScreen_World_OLD : UIScreen
{
	[SerializeField] private GameObject m_skillsShop;
	[SerializeField] private GameObject m_weaponsShop;
	[SerializeField] private GameObject m_devButton;
	[SerializeField] private UIGrid m_navButtonsGrid;

	private bool m_positionInitialised = false;
	
	//------------------------------------------------------------------------------------------------------------
	public override void OnEnable ()
	{
		// Unlike the shop screens, base setup runs before the save check, so it happens even when
		// no save is loaded.
		base.OnEnable ();

		GameData gameData = GameData.GetInstance ();
		if (gameData.IsGameSaveLoaded () == false)
			return;

		// The grid is repositioned only after a button is activated, so the layout includes it.
		if(gameData.IsFeatureUnlocked ("SkillsShop"))
		{
			m_skillsShop.SetActive (true);
			m_navButtonsGrid.Reposition ();
		}
		else
		{
			m_skillsShop.SetActive (false);
		}

		if (gameData.IsFeatureUnlocked ("WeaponsShop"))
		{
			m_weaponsShop.SetActive (true);
			m_navButtonsGrid.Reposition ();
		}
		else
		{
			m_weaponsShop.SetActive (false);
		}

		if (SGDebug.IsDebugBuild () == true)
			m_devButton.SetActive (true);
		else
			m_devButton.SetActive (false);

		// m_topBar comes from the base class and may be absent; OnShow below uses it without this
		// check.
		if (m_topBar != null)
			m_topBar.SetInteractable (true);

		TutorialManager tutorialManager = TutorialManager.GetInstance ();
		// Resets the skills-shop entry tutorial until the first spell is bought, then the
		// weapons-shop entry tutorial until the first bow is bought.
		if (tutorialManager.IsTutorialCompleted ("tutorial8_forest1_buy_first_spell") == false) 
		{
			TutorialSequence seq = tutorialManager.GetTutorialSequence("tutorial5_forest1_enter_skills");
			seq.Reset ();
		} 
		else if (tutorialManager.IsTutorialCompleted("tutorial12_forest3_buy_first_bow") == false)
		{
			TutorialSequence seq = tutorialManager.GetTutorialSequence("tutorial11_forest3_enter_weapons_shop");
			seq.Reset ();
		}
	}

	//------------------------------------------------------------------------------------------------------------
	public override void OnShow()
	{
		base.OnShow ();
		// The back button is bound on each show, so it always closes this screen.
		m_topBar.SetOnBackButtonPress (ShowMainMenu);
	}

	//------------------------------------------------------------------------------------------------------------
	public override void OnHide ()
	{
		base.OnHide ();
	}

	//------------------------------------------------------------------------------------------------------------
	public void ShowMainMenu ()
	{
		Close ();
	}

	//------------------------------------------------------------------------------------------------------------
	public void GoToShopSkills()
	{	
	}
	
	//------------------------------------------------------------------------------------------------------------
	public void GoToShopWeapons()
	{
	}

	//------------------------------------------------------------------------------------------------------------
	public void GoToDevMenu()
	{
	}

	//------------------------------------------------------------------------------------------------------------
	private void OnReturnToWorld(SSController ctrl = null)
	{
		// Refreshes the top bar's currency and experience display.
		m_topBar.UpdateCurrency ();
		m_topBar.UpdateExperience ();
	}
}
