/*
 * Builds a saved profile in one Session, then plays the shops in fresh Sessions started on that
 * save, checking the printed screen against gold, skills and the inventory read through GameData.
 * Profile writes the folder and returns it, and WorldMap boots on it and taps Play into the map.
 * Some tests open another Session on the same folder to show that a purchase was saved. The prices
 * follow two rules the tests pin down: each skill level costs half the base more than the last
 * (100, then 150), and Bargain lowers what is charged.
 */
using System;
using Xunit;

/// <summary>
/// The skills shop and the weapons shop, opened from the world map's nav bar: buying, refusing, equipping, the
/// cost rules, and the top bar.
/// </summary>
public class ShopTests
{
	/// <summary>Saves a profile that has reached S1F3 (both shops open), at level 2 with 1000 gold and the given skills (id, level pairs).</summary>
	private static string Profile(params int[] skills)
	{
		// A new folder per call, so no test starts from another's saves.
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			game.Run("wait 10");
			object data = game.Call("GameData", "GetInstance");
			Session.Call(data, "CreateNewProfile", "Ayla");
			object levels = Session.Call(data, "GetLevelData");
			Session.Call(levels, "UnlockLevel", "S1F2");
			Session.Call(levels, "UnlockLevel", "S1F3");
			object player = Session.Call(data, "GetPlayerData");
			// Level 2 and 1000 soft currency: every gold figure below starts from this 1000.
			Session.Call(player, "SetCheatLevel", 2);
			Session.Call(player, "AddCurrency", Currency(game, "SoftCurrency"), 1000);
			// Skills come in pairs, so Profile(11, 1) gives skill 11 at level 1 and Profile(7, 2)
			// gives skill 7 at level 2.
			for (int i = 0; i < skills.Length; i += 2) Session.Call(player, "GiveSkill", skills[i], skills[i + 1]);
			WorldMapTests.SkipStory(game);
			// Saved last, so the unlocks, level, gold, skills and whatever SkipStory changed are
			// all in the folder when the Session is disposed.
			Session.Call(data, "SaveGame");
		}
		return saves;
	}

	/// <summary>Starts the game on that save and plays into the world map.</summary>
	private static Session WorldMap(string saves)
	{
		Session game = new Session(saves);
		game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3");
		return game;
	}

	private static object Currency(Session game, string name)
	{
		// Parsed against this Session's own ECurrencyType, since every Session loads the game
		// assembly anew and an enum from another load is a different type.
		return Enum.Parse(game.Type("ECurrencyType"), name);
	}

	private static object Player(Session game)
	{
		return Session.Call(game.Call("GameData", "GetInstance"), "GetPlayerData");
	}

	private static int Gold(Session game)
	{
		return (int)Session.Call(Player(game), "GetCurrency", Currency(game, "SoftCurrency"));
	}

	private static object Inventory(Session game)
	{
		return Session.Call(game.Call("GameData", "GetInstance"), "GetInventory");
	}

	[Fact]
	public void SkillsShopBuysASkillSavesItAndTheMapShowsTheGold()
	{
		string saves = Profile();
		using (Session game = WorldMap(saves))
		{
			Assert.Contains("NavBar/Grid/SkillsShop/Label: Skills", game.Run("look"));
			// UIShopSkill#0 is the first skill of the shown tab, here Critical Shot at 100.
			string shop = game.Run("tap UINavBar.GoToShopSkills", "wait 1", "tap UIScreen_ShopSkills.SelectSkill UIShopSkill#0", "look");
			Assert.Contains("pop-ups: UIScreen_ShopSkills", shop);
			Assert.Contains("Info/Name: Critical Shot", shop);
			Assert.Contains("Info/Current: Current: 0%", shop);
			Assert.Contains("Info/Next: Next: 5%", shop);
			Assert.Contains("Buy/Label: BUY", shop);
			Assert.Contains("Skill00/Cost: 100", shop);

			// After 0.2 s the skill has levelled and its next cost is 150 (100 plus half of 100),
			// but the top bar has not yet counted down to 900; one more second and it has.
			string counting = game.Run("tap UIScreen_ShopSkills.BuySkill", "wait 0.2", "look");
			Assert.Contains("Skill00/Level: 1", counting);
			Assert.Contains("Skill00/Cost: 150", counting);
			Assert.Contains("Info/Current: Current: 5%", counting);
			Assert.Contains("Buy/Label: UPGRADE", counting);
			Assert.DoesNotContain("TopBar/SoftCurrency: 900", counting);
			Assert.Contains("TopBar/SoftCurrency: 900", game.Run("wait 1", "look"));

			// Critical Power needs Critical Shot at level 1, which is now owned.
			game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#1", "tap UIScreen_ShopSkills.BuySkill");
			// Critical Power costs 150, taking gold from 900 to 750.
			Assert.Equal(1, Session.Call(Player(game), "GetSkillLevel", 1));
			Assert.Equal(750, Gold(game));

			string map = game.Run("tap UIScreen_ShopSkills.GoBackToWorldScreen", "wait 1", "look");
			Assert.DoesNotContain("UIScreen_ShopSkills", map);
			Assert.Contains("TopBar/SoftCurrency: 750", map);
		}
		using (Session again = new Session(saves))
		{
			// Only the boot wait: the player data is checked without entering the map, so it comes
			// straight from the save.
			again.Run("wait 10");
			Assert.Equal(1, Session.Call(Player(again), "GetSkillLevel", 0));
			Assert.Equal(1, Session.Call(Player(again), "GetSkillLevel", 1));
			Assert.Equal(750, Gold(again));
		}
	}

	[Fact]
	public void SkillsShopSaysWhyASkillIsNotBought()
	{
		// Two Arrows (skill 11) at level 1 is the only skill owned, and it is already at its
		// maximum.
		using (Session game = WorldMap(Profile(11, 1)))
		{
			game.Run("tap UINavBar.GoToShopSkills", "wait 1");

			// Repeal needs Critical Power, which is not owned.
			string missing = game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#3", "tap UIScreen_ShopSkills.BuySkill", "look");
			// Carriage returns are dropped so the two-line requirement matches whichever line
			// ending the label uses.
			Assert.Contains("Info/Requirement: REQUIRED:\n- Critical Power at level 1", missing.Replace("\r", ""));
			// A refused skill shows its requirement in place of the Buy button.
			Assert.DoesNotContain("Buy/Label", missing);

			// Windshot costs 5 crystals; the player has none.
			string dear = game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#2", "tap UIScreen_ShopSkills.BuySkill", "look");
			Assert.Contains("Info/Info: Not enough crystals!", dear);
			Assert.DoesNotContain("Info/Requirement", dear);

			// Single Shot needs level 5 and Two Arrows (owned).
			string level = game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#8", "tap UIScreen_ShopSkills.BuySkill", "look");
			Assert.Contains("Info/Requirement: REQUIRED:\n- Reach level 5", level.Replace("\r", ""));

			// Two Arrows is owned at its maximum.
			string max = game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#7", "tap UIScreen_ShopSkills.BuySkill", "look");
			Assert.Contains("Info/Current: Current: 1 (Max)", max);
			Assert.DoesNotContain("Skill11/Cost", max);

			// None of the four refusals spent gold or added a skill.
			Assert.Equal(1000, Gold(game));
			Assert.Equal(1, Session.Call(Player(game), "GetCountSkills"));
			Assert.Equal(1, Session.Call(Player(game), "GetSkillLevel", 11));
		}
	}

	[Fact]
	public void TabsShowTheirSetAndABoughtSpellFillsItsSlot()
	{
		using (Session game = WorldMap(Profile()))
		{
			// SelectTab switches to the Magic set, and UIShopSkill#0 then names that set's first
			// skill, Explosion I, id 26.
			string magic = game.Run("tap UINavBar.GoToShopSkills", "wait 1", "tap UIScreen_ShopSkills.SelectTab UIScreen_ShopSkills/Magic",
				"tap UIScreen_ShopSkills.SelectSkill UIShopSkill#0", "look");
			Assert.Contains("Magic/Skill26/Cost: 150", magic);
			Assert.DoesNotContain("UIScreen_ShopSkills/Archery/", magic);
			Assert.Contains("Info/Name: Explosion I", magic);

			// The bought spell goes straight into equipped slot 0; slot 1 stays empty.
			game.Run("tap UIScreen_ShopSkills.BuySkill");
			object spell = Session.Call(Player(game), "GetEquippedSpell", 0);
			Assert.Equal(26, Session.Get(spell, "ID"));
			Assert.Equal("spell_explosion1", Session.Get(spell, "SlotSpriteName"));
			Assert.Null(Session.Call(Player(game), "GetEquippedSpell", 1));
		}
	}

	[Fact]
	public void WeaponsShopBuysEquipsAndRefusesADearWeapon()
	{
		string saves = Profile();
		using (Session game = WorldMap(saves))
		{
			string shop = game.Run("tap UINavBar.GoToShopWeapons", "wait 1", "look");
			// A new profile starts with weapon 0, the Hunting Bow, equipped and selected.
			Assert.Contains("Weapon00/Equipped: EQUIPPED", shop);
			Assert.Contains("Info/Name: Hunting Bow", shop);
			Assert.Contains("Weapon01/Cost: 100", shop);

			string chosen = game.Run("tap UIScreen_ShopWeapons.SelectWeapon UIShopWeapon#1", "look");
			Assert.Contains("Info/Damage: Damage: 15 - 22", chosen);
			Assert.Contains("Info/Effect: + 5% Critical Chance", chosen);
			Assert.Contains("Buy/Label: BUY", chosen);

			// Buying takes 100 gold and swaps the Buy button for Equip; it does not equip the bow.
			string bought = game.Run("tap UIScreen_ShopWeapons.BuyWeapon", "wait 1", "look");
			Assert.Contains("Equip/Label: EQUIP", bought);
			Assert.DoesNotContain("Weapon01/Cost", bought);
			Assert.Contains("TopBar/SoftCurrency: 900", bought);
			Assert.True((bool)Session.Call(Inventory(game), "HasWeapon", 1));

			string equipped = game.Run("tap UIScreen_ShopWeapons.EquipWeapon", "look");
			Assert.Contains("Weapon01/Equipped: EQUIPPED", equipped);
			// Equipping moves the EQUIPPED mark from weapon 0 to weapon 1 and hides the Equip
			// button.
			Assert.DoesNotContain("Weapon00/Equipped", equipped);
			Assert.DoesNotContain("Equip/Label", equipped);

			string dear = game.Run("tap UIScreen_ShopWeapons.SelectWeapon UIShopWeapon#2", "tap UIScreen_ShopWeapons.BuyWeapon", "look");
			// With 900 left, weapon 2 is refused: no gold is taken and it is not added.
			Assert.Contains("Info/NoGold: Not enough gold!", dear);
			Assert.DoesNotContain("Buy/Label", dear);
			Assert.False((bool)Session.Call(Inventory(game), "HasWeapon", 2));
			Assert.Equal(900, Gold(game));
		}
		using (Session again = WorldMap(saves))
		{
			// The second start has the Recurve Bow (id 1) equipped, so buying and equipping were
			// both saved, and the shop opens on it.
			object weapon = Session.Call(Inventory(again), "GetEquippedWeapon");
			Assert.Equal(1, Session.Get(weapon, "ID"));
			string shop = again.Run("tap UINavBar.GoToShopWeapons", "wait 1", "look");
			Assert.Contains("Info/Name: Recurve Bow", shop);
		}
	}

	[Fact]
	public void BargainLowersSkillAndWeaponPricesAndUpgradesCostMore()
	{
		// Bargain at level 2 takes 15%, truncated.
		using (Session game = WorldMap(Profile(7, 2)))
		{
			// Skill 7 is Bargain: Skill00 at base 100 shows 85, and Skill01 at base 150 shows 128.
			string shop = game.Run("tap UINavBar.GoToShopSkills", "wait 1", "look");
			Assert.Contains("Skill00/Cost: 85", shop);
			Assert.Contains("Skill01/Cost: 128", shop);

			// The next level costs half the base more: 150 less 15% is 127.5, so 128.
			game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#0", "tap UIScreen_ShopSkills.BuySkill", "wait 1");
			// 1000 - 85 = 915.
			Assert.Equal(915, Gold(game));
			Assert.Contains("Skill00/Cost: 128", game.Run("look"));

			string weapons = game.Run("tap UIScreen_ShopSkills.GoBackToWorldScreen", "wait 1", "tap UINavBar.GoToShopWeapons", "wait 1", "look");
			// The weapon list still shows the full 100, yet 915 - 830 shows that 85 is charged.
			Assert.Contains("Weapon01/Cost: 100", weapons);
			game.Run("tap UIScreen_ShopWeapons.SelectWeapon UIShopWeapon#1", "tap UIScreen_ShopWeapons.BuyWeapon");
			Assert.Equal(830, Gold(game));
		}
	}
}
