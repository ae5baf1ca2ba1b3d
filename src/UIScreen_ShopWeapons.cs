/*
 * Drives the weapon shop screen. On enable it marks each weapon tile as locked or unlocked, hides
 * the cost for locked or owned weapons, flags the equipped one and scrolls it into view.
 * SelectWeapon fills the detail labels and chooses between the buy button, the equip button, a
 * no-gold notice or a level-requirement notice. BuyWeapon and EquipWeapon act on the weapon last
 * passed to SelectWeapon and save the game. GetWeaponCost applies the bargain skill's discount to
 * each price shown or charged.
 */
using UnityEngine;

public class UIScreen_ShopWeapons : UIScreen
{
	[SerializeField] private UILabel m_weaponName;
	[SerializeField] private UILabel m_weaponDamage;
	[SerializeField] private UILabel m_description;
	[SerializeField] private UILabel m_weaponEffectLabel;
	[SerializeField] private GameObject m_buyButton;
	[SerializeField] private GameObject m_equipButton;
	[SerializeField] private UILabel m_levelRequirement;
	[SerializeField] private UILabel m_noGold;
	[SerializeField] private UIShopWeapon[] m_weapons;
	[SerializeField] private UICenterOnChild m_centerOnChild;
	[SerializeField] private UIScrollView m_scrollView;

	/// <summary>
	/// The currently selected tile, set by SelectWeapon; BuyWeapon and EquipWeapon act on it.
	/// </summary>
	private UIShopWeapon m_weapon;
	/// <summary>
	/// Set in OnEnable to the tile matching the equipped weapon, and updated by each equip so the
	/// old tile can be unmarked.
	/// </summary>
	private UIShopWeapon m_previousEquippedWeapon;

	//------------------------------------------------------------------------------------------------------------
	public override void OnEnable()
	{
		GameData gameData = GameData.GetInstance ();
		// Without a loaded save, nothing is set up, including base.OnEnable.
		if (gameData == null || gameData.IsGameSaveLoaded () == false) 
		{
			return;
		}

		base.OnEnable ();

		GameDataPlayer player = gameData.GetPlayerData ();
		Inventory inventory = gameData.GetInventory ();

		for (int i = 0; i < m_weapons.Length; i++) 
		{
			WeaponDef weaponDef = m_weapons [i].GetWeaponDefinition ();
			bool showCost = true;
			m_weapons[i].SetSelected(false);

			// Unlock weapon
			if (weaponDef.LevelRequired > player.GetLevel ()) {
				m_weapons [i].SetUnlocked (false);
				showCost = false;
			} else {
				m_weapons [i].SetUnlocked (true);
			}
			
			// UI state
			if (inventory.HasWeapon (weaponDef.ID)) {
				showCost = false;
			}
			
			m_weapons [i].ShowCost (showCost);
			
			// The equipped definition is compared with == here, unlike the ID comparison in
			// SelectWeapon.
			if (inventory.GetEquippedWeapon () == weaponDef) {
				m_previousEquippedWeapon = m_weapons [i];
				m_weapons [i].SetEquipped (true);
				FocusOnWeapon (m_weapons [i].gameObject);
			} else {
				m_weapons [i].SetEquipped (false);
			}
		}

		InterventionManager im = InterventionManager.GetInstance ();
		TutorialManager tutorialManager = TutorialManager.GetInstance ();
		// Until the weapon with ID 1 is owned, the forest dialog sequence is reset; once it is
		// owned, the first-bow tutorial is marked complete if it was not already.
		if (!inventory.HasWeapon (1)) {
			InterventionSequence seq = im.GetInterventionSequence ("forest2_dialog3_seq");
			seq.Reset ();
		} else if (!tutorialManager.IsTutorialCompleted ("tutorial12_forest3_buy_first_bow")) {
			tutorialManager.SetTutorialCompleted ("tutorial12_forest3_buy_first_bow");
		}
	}

	public void GoBackToWorldScreen()
	{
		GameSceneManager sceneManager = GameSceneManager.GetInstance ();
		sceneManager.ClosePopUp (null);
	}

	//------------------------------------------------------------------------------------------------------------	
	public void SelectWeapon(UIShopWeapon weapon)
	{
		// A null selection hides every detail label and both buttons.
		if (weapon == null) 
		{
			m_weaponName.gameObject.SetActive(false);
			m_weaponDamage.gameObject.SetActive(false);
			m_description.gameObject.SetActive(false);
			m_weaponEffectLabel.gameObject.SetActive(false);
			m_buyButton.SetActive(false);
			m_equipButton.SetActive(false);
			m_levelRequirement.gameObject.SetActive(false);
			m_noGold.gameObject.SetActive(false);
			return;
		}

		m_weaponName.gameObject.SetActive(true);
		m_description.gameObject.SetActive(true);

		m_weapon = weapon;
		WeaponDef weaponDef = m_weapon.GetWeaponDefinition ();

		m_weaponName.text = weaponDef.WeaponName;
		m_weaponDamage.text = "Damage: " + weaponDef.MinimumDamage + " - " + weaponDef.MaximumDamage;
		m_description.text = weaponDef.Description;

		GameData gameData = GameData.GetInstance ();
		Inventory inventory = gameData.GetInventory ();
		GameDataPlayer player = gameData.GetPlayerData ();
		// Name and description are already shown at this point; the remaining labels keep their
		// previous state if either source is missing.
		if (inventory == null || player == null)
			return;

		m_weaponEffectLabel.text = weaponDef.GetEffectStr ();

		// Weapon not yet owned
		if (inventory.HasWeapon (weaponDef.ID) == false)
		{
			m_equipButton.SetActive(false);
				
			// Affordability uses GetWeaponCost, so the bargain discount counts toward whether the
			// buy button appears.
			if (weaponDef.LevelRequired <= player.GetLevel()) 
			{
				m_levelRequirement.gameObject.SetActive(false);
				m_weaponDamage.gameObject.SetActive(true);
				m_weaponEffectLabel.gameObject.SetActive(true);

				int weaponCost = GetWeaponCost(weaponDef);

				if (player.GetCurrency (ECurrencyType.SoftCurrency) >= weaponCost) {
					m_noGold.gameObject.SetActive(false);
					m_buyButton.SetActive(true);
				}
				else {
					m_noGold.gameObject.SetActive(true);
					m_buyButton.SetActive(false);
				}
			}
			else
			{
				m_buyButton.SetActive(false);
				m_equipButton.SetActive(false);

				m_weaponDamage.gameObject.SetActive(false);
				m_weaponEffectLabel.gameObject.SetActive(false);
				m_noGold.gameObject.SetActive(false);
				m_description.gameObject.SetActive(false);

				m_levelRequirement.gameObject.SetActive(true);
				// A weapon above the player's level hides its name as "???" and shows only the
				// level it needs.
				m_weaponName.text = "???";
				m_levelRequirement.text = "Required Level " + weaponDef.LevelRequired;
			}
		}

		// Weapon owned
		else
		{
			m_levelRequirement.gameObject.SetActive(false);				
			m_buyButton.SetActive(false);
			m_noGold.gameObject.SetActive(false);
			m_weaponDamage.gameObject.SetActive(true);
			m_weaponEffectLabel.gameObject.SetActive(true);
				
			// The equip button appears only for owned weapons that are not the one currently
			// equipped.
			if (inventory.GetEquippedWeapon().ID != weaponDef.ID) 
				m_equipButton.SetActive(true);
			else 
				m_equipButton.SetActive(false);
		}
    }

	//------------------------------------------------------------------------------------------------------------
	public void BuyWeapon()
	{
		WeaponDef weaponDef = m_weapon.GetWeaponDefinition ();
		int weaponCost = GetWeaponCost (weaponDef);
		
		// The inventory, buttons and save change only if SpendCurrency reports that the discounted
		// price was paid.
		if (UIActions.GetInstance().SpendCurrency(ECurrencyType.SoftCurrency, weaponCost))
		{
			Inventory inventory = GameData.GetInstance().GetInventory ();
			inventory.AddWeapon (weaponDef.ID);
			m_buyButton.SetActive (false);
			m_equipButton.SetActive(true);
			m_weapon.ShowCost (false);
			GameData.GetInstance ().SaveGame ();
		}
	}

	//------------------------------------------------------------------------------------------------------------
	public void EquipWeapon()
	{
		WeaponDef weaponDef = m_weapon.GetWeaponDefinition ();
		Inventory inventory = GameData.GetInstance ().GetInventory ();
		inventory.EquipWeapon (weaponDef);

		m_equipButton.SetActive (false);

		// Moves the equipped flag from the previous tile to this one, and remembers this tile for
		// the next swap.
		m_previousEquippedWeapon.SetEquipped (false);
		m_weapon.SetEquipped (true);
		m_previousEquippedWeapon = m_weapon;

		GameData.GetInstance ().SaveGame ();
	}

	//------------------------------------------------------------------------------------------------------------
	public static int GetWeaponCost(WeaponDef weaponDef)
	{
		GameDataPlayer player = GameData.GetInstance ().GetPlayerData ();

		// The discount is truncated to an int before subtracting, so the price rounds up; for
		// example, cost 99 with value 12.5 gives 99 - 12 = 87.
		int weaponCost = weaponDef.GetCost ();
		if (player.HasSkill (SkillSystem.ID_SKILL_BARGAIN)) 
		{
			float value = SkillSystem.GetSkillValue(SkillSystem.ID_SKILL_BARGAIN);
			weaponCost -= ((int)(value * weaponCost / 100f));
		}

		return weaponCost;
	}

	//------------------------------------------------------------------------------------------------------------
	private void FocusOnWeapon(GameObject weapon)
	{
		// Scrolls the panel horizontally so the given weapon sits at the view's center, with
		// center-on-child turned off during the move and back on afterward.
		if (m_scrollView.panel == null)
			return;

		m_centerOnChild.enabled = false;
		Vector3[] panelCorners = m_scrollView.panel.worldCorners;
		// Corners 0 and 2 are opposite corners of the panel, so their midpoint is the view center.
		Vector3 center = (panelCorners[2] + panelCorners[0]) * 0.5f;
		
		Transform t = m_scrollView.panel.cachedTransform;
		Vector3 centerLocal = t.InverseTransformPoint(weapon.transform.position);
		Vector3 viewCenterLocal = t.InverseTransformPoint(center);
		Vector3 delta = centerLocal - viewCenterLocal;
		
		// Only the x difference is kept, so the scroll never moves vertically.
		delta.z = 0f;
		delta.y = 0f;
		
		m_scrollView.panel.cachedGameObject.transform.localPosition = t.localPosition - delta;
		
		// Apply offset
		Vector3 pos = m_scrollView.panel.cachedGameObject.transform.localPosition;
		// t is the panel's own transform and has already moved, so offset comes out as -delta;
		// subtracting it shifts the clip offset by +delta, which keeps the clipped area over the
		// moved content.
		Vector3 target = t.localPosition - delta;
		Vector3 offset = target - pos;

		Vector2 clip = m_scrollView.panel.clipOffset;
		clip.x -= offset.x;
		clip.y -= offset.y;
		m_scrollView.panel.clipOffset = clip;

		m_centerOnChild.enabled = true;
	}
}
