/*
 * Drives the skill shop screen. Tabs switch between skill sets, and selecting a tile fills the
 * name, description and current and next value labels. Through UpdateDescription, it also decides
 * whether the buy or upgrade button, a requirement list or a not-enough-currency notice is shown.
 * BuySkill re-checks the same rules in CheckBuyRequirements, spends the currency, grants or
 * upgrades the skill, saves and refreshes all tiles. HasRequiredSkill is shared by both checks,
 * and the two static checks read player state from GameData on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScreen_ShopSkills : UIScreen
{
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_descLabel;
	[SerializeField] private UILabel m_currentLabel;
	[SerializeField] private UILabel m_nextLabel;
	[SerializeField] private UILabel m_requirementLabel;
	[SerializeField] private UILabel m_infoLabel;
	[SerializeField] private GameObject m_buyButton;
	[SerializeField] private UILabel m_buyLabel;
	[SerializeField] private UIShopSkill[] m_UISkills;
	[SerializeField] private GameObject[] m_skillSets;
	[SerializeField] private UIToggle[] m_tabs;
	[SerializeField] private GameObject m_skillSelector;
	[SerializeField] private BaseTutorial m_exitTutorial;
	[SerializeField] private GameObject m_premiumKey;
	[SerializeField] private GameObject m_premiumKeyDescLabel;

	/// <summary>
	/// Set by SelectSkill; BuySkill does nothing while this is null.
	/// </summary>
	private UIShopSkill m_selectedUISkill;

	//------------------------------------------------------------------------------------------------------------
	private void OnEnable()
	{
		GameData gameData = GameData.GetInstance ();
		// When no save is loaded, the method returns before base.OnEnable, so neither the base
		// setup nor the reset below runs.
		if (gameData == null || gameData.IsGameSaveLoaded () == false) 
		{
			return;
		}
		
		base.OnEnable();
		
		DeselectSkill ();

		// Each open starts on the first skill set, with only the first tab toggled on.
		SelectTab (m_skillSets [0]);
		for (int i = 0; i < m_tabs.Length; i++) 
			m_tabs[i].Set(false);
		m_tabs [0].Set (true);

		GameDataPlayer player = gameData.GetPlayerData ();
		InterventionManager im = InterventionManager.GetInstance ();
		// At most one dialog sequence is reset, for the first skill missing in the order critical
		// shot, wall, explosion; none is reset once all three are owned.
		if (!player.HasSkill (SkillSystem.ID_SKILL_CRITICAL_SHOT)) {
			InterventionSequence seq = im.GetInterventionSequence ("forest1_dialog5_seq");
			seq.Reset();
		} else if (!player.HasSkill(SkillSystem.ID_SKILL_WALL1))
		{
			InterventionSequence seq = im.GetInterventionSequence ("forest1_dialog6_seq");
			seq.Reset ();
		}
		else if (!player.HasSkill(SkillSystem.ID_SKILL_SPELL_EXPLOSION1))
		{
			InterventionSequence seq = im.GetInterventionSequence ("forest1_dialog7_seq");
			seq.Reset ();
		}

		if (gameData.HasPremiumKey () == true)
			m_premiumKey.SetActive (true);
		else
			m_premiumKey.SetActive (false);
	}

	//------------------------------------------------------------------------------------------------------------
	public override void OnDisable()
	{
		base.OnDisable ();
	}

	//------------------------------------------------------------------------------------------------------------
	public override void OnShow()
	{
		base.OnShow ();

		TutorialManager tutorialMgr = TutorialManager.GetInstance ();
		if (tutorialMgr == null)
			return;

		// The exit tutorial is finished only in the window after the first-spell tutorial
		// completes and before the exit tutorial itself does.
		if (tutorialMgr.IsTutorialCompleted ("tutorial8_forest1_buy_first_spell") == true 
			&& tutorialMgr.IsTutorialCompleted ("tutorial9_forest1_exit_skills_shop") == false) 
		{
			m_exitTutorial.FinishTutorial();
		}
	}

	//------------------------------------------------------------------------------------------------------------
	public void GoBackToWorldScreen()
	{
		GameSceneManager sceneManager = GameSceneManager.GetInstance ();
		sceneManager.ClosePopUp (null);
	}

	//------------------------------------------------------------------------------------------------------------
	public void BuySkill()
	{
		if (m_selectedUISkill == null)
			return;

		GameData gameData = GameData.GetInstance ();
		GameDataPlayer player = gameData.GetPlayerData ();
		SkillDef skillDef = m_selectedUISkill.SkillDef;
		
		int skillCost = SkillSystem.GetSkillCost (skillDef);
		
		// The && stops evaluation when the requirements fail, so currency is only spent for a
		// purchase that passes every check.
		if (CheckBuyRequirements (skillDef) 
			    && UIActions.GetInstance ().SpendCurrency (skillDef.CurrencyType, skillCost) == true) {
			// An owned skill goes up one level; a new one is granted at level 1.
			if (player.HasSkill(skillDef.ID)) {
				player.UpgradeSkill (skillDef.ID);
			} else {
				player.GiveSkill (skillDef.ID, 1);
			}
			
			// Saves first, then refreshes every tile, not just the selected one, and redraws the
			// description for the new level.
			gameData.SaveGame ();
			m_selectedUISkill.UpdateSkill ();

			for (int i = 0; i < m_UISkills.Length; i++) {
				m_UISkills [i].UpdateSkill ();
			}
			
			UpdateDescription(skillDef);
		}
	}

	//------------------------------------------------------------------------------------------------------------
	public void SelectSkill(UIShopSkill shopSkill)
	{
		m_selectedUISkill = shopSkill;
		SkillDef skillDef = shopSkill.SkillDef;
		
		GameData gameData = GameData.GetInstance ();
		GameDataPlayer player = gameData.GetPlayerData ();

		// SHOW
		m_infoLabel.gameObject.SetActive (false);
		m_premiumKeyDescLabel.SetActive (false);
		m_nameLabel.gameObject.SetActive (true);
		m_descLabel.gameObject.SetActive (true);
		m_currentLabel.gameObject.SetActive (true);
		m_nextLabel.gameObject.SetActive (true);
		
		m_nameLabel.text = skillDef.SkillName;
		m_descLabel.text = skillDef.GetDescription ();
		
		m_skillSelector.SetActive (true);
		// Moves the shared selector highlight onto the chosen tile.
		m_skillSelector.transform.position = shopSkill.GetSelectorPosition ();
		
		UpdateDescription (skillDef);
	}

	//------------------------------------------------------------------------------------------------------------
	public void DeselectSkill()
	{
		// Hides every detail label, the buy button and the selector, leaving the panel empty until
		// a tile is picked.
		m_buyButton.SetActive (false);
		m_nameLabel.gameObject.SetActive (false);
		m_descLabel.gameObject.SetActive (false);
		m_currentLabel.gameObject.SetActive (false);
		m_nextLabel.gameObject.SetActive (false);
		m_infoLabel.gameObject.SetActive (false);
		m_requirementLabel.gameObject.SetActive (false);

		m_skillSelector.SetActive (false);

		m_premiumKeyDescLabel.SetActive (false);
	}

	//------------------------------------------------------------------------------------------------------------
	public void SelectPremiumKey(UIShopSkill shopSkill)
	{
		// Premium key selection shows only the name and the key's own description label; there is
		// no buy button or value text.
		m_infoLabel.gameObject.SetActive (false);
		m_currentLabel.gameObject.SetActive (false);
		m_nextLabel.gameObject.SetActive (false);
		m_descLabel.gameObject.SetActive (false);
		m_buyButton.SetActive (false);
		m_requirementLabel.gameObject.SetActive (false);

		m_nameLabel.gameObject.SetActive (true);
		m_premiumKeyDescLabel.SetActive (true);

		m_nameLabel.text = "Premium Key";

		m_skillSelector.SetActive (true);
		m_skillSelector.transform.position = shopSkill.GetSelectorPosition ();
	}

	//------------------------------------------------------------------------------------------------------------
	public void SelectTab(GameObject tab)
	{
		// All skill sets are hidden first, so exactly the given one is visible afterward, even if
		// it is not one of m_skillSets.
		for (int i = 0; i < m_skillSets.Length; i++) {
			m_skillSets [i].SetActive (false);
		}
		
		tab.SetActive (true);
	}

	//------------------------------------------------------------------------------------------------------------
	public static bool CheckBuyRequirements(SkillDef skillDef)
	{
		// Fails on the first unmet rule, checked in order: skill already at max level, player
		// level below LevelRequired, currency below the skill cost, then any required skill
		// missing or too low; an empty required list passes.
		GameData gameData = GameData.GetInstance ();
		GameDataPlayer player = gameData.GetPlayerData ();

		// Check if max skill level has been reached
		if (player.HasSkill (skillDef.ID) && skillDef.IsMaxValue(player.GetSkillLevel(skillDef.ID)))
			return false;
		
		// Check requirements
		if (player.GetLevel () < skillDef.LevelRequired)
			return false;

		// Check enough cash
		if (player.GetCurrency (skillDef.CurrencyType) < SkillSystem.GetSkillCost (skillDef)) {
			return false;
		}

		// Check for required skills
		List<SkillDef.SkillRequired> requiredSkills = skillDef.GetRequiredSkills ();
		GameDataAssets assets =  GameData.GetInstance ().GetAssetsData();
		for (int i=0; i<requiredSkills.Count; i++) {
			SkillDef requiredSkillDef = assets.GetSkillAssetByID (requiredSkills[i].ID);
			if (!HasRequiredSkill(requiredSkills[i]))
				return false;
		}
		return true;
	}

	//------------------------------------------------------------------------------------------------------------
	private void UpdateDescription(SkillDef skillDef)
	{
		GameData gameData = GameData.GetInstance ();
		GameDataPlayer player = gameData.GetPlayerData ();
		// Used both for the current value and, plus one, for the next value.
		int currentSkillLevel = player.GetSkillLevel (skillDef.ID);

		string valueType = string.Empty;
		m_requirementLabel.gameObject.SetActive (false);
		
		// Picks the unit suffix: none for Generic, "%" for Percentage and " damage" for Damage.
		switch (skillDef.GetValueType()) {
			case SkillDef.EValueType.Generic:
				break;
			case SkillDef.EValueType.Percentage:
				valueType = "%";
				break;
			case SkillDef.EValueType.Damage:
				valueType = " damage";
				break;
		}

		// For example, a Percentage skill at level 2 whose values are 10 and 15 at levels 2 and 3
		// shows "Current: 10%" and "Next: 15%".
		m_currentLabel.text = "Current: " + skillDef.GetValue (currentSkillLevel) + valueType;
		m_nextLabel.text = "Next: " + skillDef.GetValue (currentSkillLevel + 1) + valueType;
		
		if (player.HasSkill (skillDef.ID)) {
			// At max level, the next value, buy button and info label are hidden and "(Max)" is
			// appended to the current value.
			if (skillDef.IsMaxValue(currentSkillLevel)) {
				m_nextLabel.gameObject.SetActive (false);
				m_buyButton.SetActive (false);
				m_currentLabel.text += " (Max)";
				m_infoLabel.gameObject.SetActive(false);
			}
			else
			{
				m_nextLabel.gameObject.SetActive (true);
				m_buyButton.SetActive (true);
				m_buyLabel.text = "UPGRADE";
			}
		} else {
			// For an unowned skill, BUY is shown by default; each unmet requirement below hides
			// the button again and adds a line to the requirement label.
			m_buyButton.SetActive (true);
			m_buyLabel.text = "BUY";
			
			m_requirementLabel.text = "REQUIRED:";
			// Required level check
			if (player.GetLevel () < skillDef.LevelRequired) {
				m_buyButton.SetActive (false);
				m_requirementLabel.gameObject.SetActive (true);
				// For example, LevelRequired 5 appends "- Reach level 5" under "REQUIRED:".
				m_requirementLabel.text += "\n- Reach level " + skillDef.LevelRequired;
			}
			// Required skill check
			List<SkillDef.SkillRequired> requiredSkills = skillDef.GetRequiredSkills ();
			GameDataAssets assets =  GameData.GetInstance ().GetAssetsData();
			for (int i=0; i<requiredSkills.Count; i++) {
				SkillDef requiredSkillDef = assets.GetSkillAssetByID (requiredSkills[i].ID);
				if (!HasRequiredSkill(requiredSkills[i])) {
					m_buyButton.SetActive (false);
					m_requirementLabel.gameObject.SetActive (true);
					// Adds the required skill's name and the level it must reach, such as "-
					// Fireball at level 2".
					m_requirementLabel.text += "\n- " + requiredSkillDef.SkillName + " at level " + requiredSkills[i].Level;
					
					// Hide current and next damage/blast radius/heal value for required skills, as it might be confusing
					if(!skillDef.IsShowValue())
					{
						// Only skills whose IsShowValue is false hide their value labels while
						// locked behind another skill.
						m_currentLabel.gameObject.SetActive (false);
						m_nextLabel.gameObject.SetActive (false);
					}
				}
			}
		}

		// The currency notice only appears when no requirement is listed; activeInHierarchy is
		// also false if any parent object is inactive.
		if (m_requirementLabel.gameObject.activeInHierarchy == false)
		{
			// Skipped at max level, because there is nothing left to buy there.
			if (skillDef.IsMaxValue(currentSkillLevel) == false && player.GetCurrency(skillDef.CurrencyType) < SkillSystem.GetSkillCost(skillDef))
			{
				m_buyButton.SetActive (false);
				m_infoLabel.gameObject.SetActive(true);

				// Hard currency is named as crystals in the message; every other currency type is
				// named as gold.
				if (skillDef.CurrencyType == ECurrencyType.HardCurrency)
					m_infoLabel.text = "Not enough crystals!";
				else 
					m_infoLabel.text = "Not enough gold!";
			}
		}
	}

	//------------------------------------------------------------------------------------------------------------
	public static bool HasRequiredSkill(SkillDef.SkillRequired requiredSkill)
	{
		// Passes only if the skill is owned at or above the required level; for example, required
		// level 3 with owned level 2 fails.
		GameDataPlayer player = GameData.GetInstance ().GetPlayerData ();

		if (!player.HasSkill(requiredSkill.ID) ||
		    player.GetSkillLevel(requiredSkill.ID) < requiredSkill.Level) {
			return false;
		}
		return true;
	}
}
