/*
 * Plays the opening story dialog and the skills-shop tutorial through taps, checking both the
 * pop-ups shown and the intervention and tutorial records in the game data, including across a
 * restart. Interventions fetches the interventions data from the GameData singleton. Step taps the
 * FinishTutorial of a tutorial object inside the skills shop.
 */
using Xunit;

/// <summary>
/// Story dialogs and tutorials: a sequence shown in Popup_Dialog, advanced by taps, recorded and saved; the
/// tutorials that follow it, step by step; the first battle's shooting held until its dialog ends.
/// </summary>
public class DialogTests
{
	private static object Interventions(Session game)
	{
		return Session.Call(game.Call("GameData", "GetInstance"), "GetInterventionsData");
	}

	[Fact]
	public void OpeningDialogIsTappedThroughRecordedAndNotShownAgain()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			game.Run("wait 10");
			Session.Call(game.Call("GameData", "GetInstance"), "CreateNewProfile", "Ayla");
			string first = game.Run("tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "look");
			Assert.Contains("pop-ups: Popup_Dialog", first);
			Assert.Contains("Popup_Dialog/Name: Peasant", first);
			Assert.Contains("Popup_Dialog/Text: Help! Creatures from the dark woods", first);
			// Each speaker's portrait is a child of Popup_Dialog/Characters and is active while
			// that speaker talks.
			Assert.True((bool)Session.Get(game.Call("UnityEngine.GameObject", "Find", "Popup_Dialog/Characters/Peasant"), "activeSelf"));

			Assert.Contains("Popup_Dialog/Text: Please, save the first village.", game.Run("tap Popup_Dialog.OnClick", "wait 1", "look"));
			string second = game.Run("tap Popup_Dialog.OnClick", "wait 1", "look");
			Assert.Contains("Popup_Dialog/Name: Adonia", second);
			// Once the next speaker takes over, GameObject.Find no longer finds the earlier
			// portrait, because it only returns active objects.
			Assert.Null(game.Call("UnityEngine.GameObject", "Find", "Popup_Dialog/Characters/Peasant"));
			// While the sequence is still running, forest1_dialog1_seq reads as unlocked.
			Assert.True((bool)Session.Call(Interventions(game), "IsInterventionUnlocked", "forest1_dialog1_seq"));

			string after = game.Run("tap Popup_Dialog.OnClick", "wait 1", "look");
			Assert.Contains("pop-ups: \n", after);
			Assert.Contains("Tutorial_Scene_Forest_EnterVillage1/Hint: Tap the village", after);
			// After the last tap the sequence no longer reads as unlocked and no intervention is
			// active, which leaves the village tutorial's hint on the map.
			Assert.False((bool)Session.Call(Interventions(game), "IsInterventionUnlocked", "forest1_dialog1_seq"));
			Assert.False((bool)Session.Call(game.Call("InterventionManager", "GetInstance"), "IsIntereventionActive"));
		}
		using (Session game = new Session(saves))
		{
			// The restart skips the dialog, so its finished state was saved with the profile.
			string again = game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "look");
			Assert.DoesNotContain("Popup_Dialog", again);
			Assert.Contains("Tutorial_Scene_Forest_EnterVillage1/Hint: Tap the village", again);
			Assert.False((bool)Session.Call(Interventions(game), "IsInterventionUnlocked", "forest1_dialog1_seq"));
		}
	}

	private static void Step(Session game, string name)
	{
		game.Run("tap UIScreen_ShopSkills/" + name + ".FinishTutorial");
	}

	[Fact]
	public void UnfinishedOpeningDialogWaitsBehindTheMainMenuUntilPlay()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			game.Run("wait 10");
			// The profile is created without Play ever being pressed, so the opening dialog has
			// not been played when this session stops.
			Session.Call(game.Call("GameData", "GetInstance"), "CreateNewProfile", "Ayla");
		}
		using (Session game = new Session(saves))
		{
			string menu = game.Run("wait 10", "look");
			Assert.Contains("menu UIScreen_MainMenu", menu);
			// The menu shows no pop-up; the pending dialog opens only once Play is pressed.
			Assert.Contains("pop-ups: \n", menu);
			Assert.Contains("pop-ups: Popup_Dialog", game.Run("tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "look"));
		}
	}

	[Fact]
	public void ShopTutorialGoesStepByStepAndIsRecorded()
	{
		// The callback builds a save with the first village done, the second unlocked, 500 soft
		// currency owned and the two listed dialogs marked done, so the shop tutorial is the next
		// step.
		string saves = WorldMapTests.SaveWith((game, levels) =>
		{
			Session.Call(levels, "SetLevelCompleted", "S1F1");
			Session.Call(levels, "UnlockLevel", "S1F2");
			Session.Call(Session.Call(game.Call("GameData", "GetInstance"), "GetPlayerData"), "AddCurrency", game.Type("ECurrencyType").GetField("SoftCurrency").GetValue(null), 500);
			WorldMapTests.Done(game, new[] { "forest1_dialog1_seq", "forest1_dialog9_seq" }, new string[0]);
		});
		using (Session game = new Session(saves))
		{
			string map = game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 2", "look");
			Assert.Contains("Tutorial_UIScreen_World_PressButton_SkillsShop/Hint: Tap Skills", map);
			// Finishing the map tutorial opens the skills shop behind a dialog that takes two taps
			// before the shop's own tutorial appears.
			string shop = game.Run("tap Scene_Forest/HUD/NavBar/Tutorial_UIScreen_World_PressButton_SkillsShop.FinishTutorial", "wait 2", "tap Popup_Dialog.OnClick", "wait 1", "tap Popup_Dialog.OnClick", "wait 2", "look");
			Assert.Contains("pop-ups: UIScreen_ShopSkills\n", shop);
			Assert.Contains("Tutorial_UIScreen_ShopSkills_SelectSkill/Hint: Tap a spell", shop);
			Assert.DoesNotContain("World_PressButton_SkillsShop/Hint", shop);

			// the player taps a step's highlighted button: its FinishTutorial, then its m_onFinish
			object tutorials = game.Call("TutorialManager", "GetInstance");
			// Finishing BuySkill out of order is expected to leave SelectSkill still active.
			Step(game, "Tutorial_UIScreen_ShopSkills_BuySkill");
			Assert.True((bool)Session.Call(tutorials, "IsTutorialActive", "Tutorial_UIScreen_ShopSkills_SelectSkill"));

			// Selecting the first skill panel and finishing SelectSkill moves the hint on to Buy,
			// but the tutorial is not yet recorded as completed.
			game.Run("tap UIScreen_ShopSkills.SelectSkill UIShopSkill#0");
			Step(game, "Tutorial_UIScreen_ShopSkills_SelectSkill");
			game.Run("wait 1");
			Assert.Contains("Tutorial_UIScreen_ShopSkills_BuySkill/Hint: Tap Buy", game.Run("look"));
			Assert.False((bool)Session.Call(tutorials, "IsTutorialCompleted", "tutorial8_forest1_buy_first_spell"));

			// Finishing BuySkill buys skill 0 and records tutorial8_forest1_buy_first_spell as
			// completed.
			Step(game, "Tutorial_UIScreen_ShopSkills_BuySkill");
			string bought = game.Run("wait 1", "look");
			Assert.DoesNotContain("ShopSkills_BuySkill/Hint", bought);
			Assert.True((bool)Session.Call(Session.Call(game.Call("GameData", "GetInstance"), "GetPlayerData"), "HasSkill", 0));
			Assert.True((bool)Session.Call(tutorials, "IsTutorialCompleted", "tutorial8_forest1_buy_first_spell"));
			object saved = Session.Call(Session.Call(game.Call("GameData", "GetInstance"), "GetTutorialsData"), "GetDataDictionary");
			// The assertion expects the saved tutorials dictionary to hold false for that tutorial
			// once it is completed.
			Assert.False((bool)((System.Collections.IDictionary)saved)["tutorial8_forest1_buy_first_spell"]);

			// Out of the shop, the next village opens from the map (S1F2, under screen (340, 160)).
			string map2 = game.Run("wait 1", "tap UIScreen_ShopSkills.GoBackToWorldScreen", "wait 2", "click 340 160", "wait 1", "look");
			Assert.Contains("Popup_LevelPreview/Title: Forest Village 2", map2);
		}
	}
}
