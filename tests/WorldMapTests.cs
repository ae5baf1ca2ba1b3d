/*
 * Checks the world map through Session scripts: level markers, stars, fog and shop buttons drawn
 * from a saved profile, the level preview, camera drags, the main menu and the gates between
 * worlds. SaveWith builds a save folder in one Session, and each test then opens a new Session on
 * that folder, so the map is drawn from what was saved. Done and SkipStory mark dialogs and
 * tutorials complete so the tests can skip past them, and StoreAndAdsTests uses them too. Clicks
 * and drags follow one mapping that the assertions bear out: screen x = 640 + 10 × (world x −
 * camera x) and screen y = 360 + 10 × (world z − camera z).
 */
using System;
using Xunit;

/// <summary>
/// The world maps: level markers drawn from the saved progress, the level preview, the map's drag, the HUD and
/// main menu, and the gates between worlds.
/// </summary>
public class WorldMapTests
{
	/// <summary>A save with one profile whose level data is set up by the given action; returns its folder.</summary>
	public static string SaveWith(Action<Session, object> setUp)
	{
		// A fresh folder keeps each test's saves apart from the others.
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			game.Run("wait 10");
			object data = game.Call("GameData", "GetInstance");
			Session.Call(data, "CreateNewProfile", "Ayla");
			setUp(game, Session.Call(data, "GetLevelData"));
			// SaveGame writes the profile into the folder before this Session is disposed; callers
			// open new Sessions on the returned folder to load it.
			Session.Call(data, "SaveGame");
		}
		return saves;
	}

	/// <summary>Marks dialog and tutorial sequences as done, as a player who went past them.</summary>
	public static void Done(Session game, string[] dialogs, string[] tutorials)
	{
		// Dialog sequences are marked through InterventionManager and tutorials through
		// TutorialManager, one id at a time.
		foreach (string id in dialogs) Session.Call(game.Call("InterventionManager", "GetInstance"), "SetInterventionCompleted", id);
		foreach (string id in tutorials) Session.Call(game.Call("TutorialManager", "GetInstance"), "SetTutorialCompleted", id);
	}

	/// <summary>Marks every story dialog and the shops' and spells' tutorials done, for tests of other things.</summary>
	public static void SkipStory(Session game)
	{
		// Two calls are made: the first marks the story dialogs together with the spell tutorials,
		// and the second marks the shop tutorials in s_pastShops.
		Done(game, new[] { "forest1_dialog1_seq", "forest1_dialog2_seq", "forest1_dialog5_seq", "forest1_dialog6_seq", "forest1_dialog7_seq",
			"forest1_dialog9_seq", "forest2_dialog1_seq", "forest2_dialog3_seq", "forest4_dialog1_seq" },
			new[] { "tutorial10_forest2_cast_first_spell", "tutorial13_forest4_refill_mana" });
		Done(game, new string[0], s_pastShops);
	}

	/// <summary>
	/// The shop tutorials, shared by SkipStory and three map tests, which pass them to Done so they
	/// are already complete.
	/// </summary>
	private static readonly string[] s_pastShops = { "tutorial5_forest1_enter_skills", "tutorial8_forest1_buy_first_spell",
		"tutorial9_forest1_exit_skills_shop", "tutorial11_forest3_enter_weapons_shop", "tutorial12_forest3_buy_first_bow" };

	private static object Find(Session game, string name)
	{
		// GameObject.Find returns null when nothing has that path; the fog assertions rely on this
		// to tell a cleared fog patch from one still present.
		return game.Call("UnityEngine.GameObject", "Find", name);
	}

	private static object CameraPosition(Session game)
	{
		// The tests compare this value's ToString text, which shows one decimal for each axis.
		return Session.Get(Session.Get(game.Call("UnityEngine.Camera", "get_main"), "transform"), "position");
	}

	[Fact]
	public void NewPlayerEntersTheFirstVillageFromTheMap()
	{
		using (Session game = new Session())
		{
			game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 1", "type Ayla",
				"tap Popup_CreateNewProfile.CreateNewProfile", "tap Popup_CreateNewProfile.PressPositiveButton", "wait 3");
			// S1F1 is at world (-50, -25): screen (140, 110) under the camera at (0, 50, 0)
			string map = game.Run("click 140 110", "wait 1", "look");
			Assert.Contains("pop-ups: Popup_Dialog", map);
			Assert.Contains("Scene_Forest/Levels/S1F1/Progress: open", map);
			Assert.Contains("Scene_Forest/Levels/S1F2/Lock: locked", map);
			Assert.DoesNotContain("Popup_LevelPreview", map);

			game.Run("tap Popup_Dialog.OnClick", "wait 1", "tap Popup_Dialog.OnClick", "wait 1", "tap Popup_Dialog.OnClick", "wait 1");
			// (340, 160) is S1F2 at world (-30, -20) under the camera at (0, 50, 0): 640 + 10 ×
			// -30 and 360 + 10 × -20. The locked village opens no pop-up, and the enter-village
			// hint stays.
			string locked = game.Run("click 340 160", "wait 1", "look");
			Assert.Contains("pop-ups: \n", locked);
			Assert.Contains("Tutorial_Scene_Forest_EnterVillage1/Hint: Tap the village", locked);

			// With the dialog read, the same click on S1F1 opens the preview and clears the hint.
			string preview = game.Run("click 140 110", "wait 1", "look");
			Assert.Contains("pop-ups: Popup_LevelPreview", preview);
			Assert.Contains("Popup_LevelPreview/Title: Forest Village 1", preview);
			Assert.Contains("Popup_LevelPreview/Stars/Star1/Next: next wave", preview);
			Assert.DoesNotContain("Hint", preview);

			string entering = game.Run("tap Popup_LevelPreview.EnterLevel", "wait 2", "look");
			Assert.Contains("screens: Scene_Gameplay", entering);
			Assert.DoesNotContain("Popup_LevelPreview", entering);
		}
	}

	[Fact]
	public void MarkersStarsFogAndShopsFollowTheSavedProgress()
	{
		string saves = SaveWith((game, levels) =>
		{
			Session.Call(levels, "SetLevelCompleted", "S1F1");
			Session.Call(levels, "UnlockLevel", "S1F2");
			Session.Call(levels, "SetNextWave", "S1F2");
			// The camera is saved with y 0 but is expected back at height 50, so only x and z are
			// kept from the save.
			Session.Call(levels, "SetCameraPosition", Activator.CreateInstance(game.Type("UnityEngine.Vector3"), 10f, 0f, 5f));
			Done(game, new[] { "forest1_dialog1_seq", "forest1_dialog9_seq" }, s_pastShops);
		});
		using (Session game = new Session(saves))
		{
			string map = game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 2", "look");
			Assert.Contains("Scene_Forest/Levels/S1F1/Progress/Star3: star", map);
			Assert.Contains("Scene_Forest/Levels/S1F2/Progress/Star1: star", map);
			Assert.DoesNotContain("S1F2/Progress/Star2", map);
			Assert.Contains("Scene_Forest/Levels/S1F3/Lock: locked", map);
			Assert.Contains("HUD/NavBar/Grid/SkillsShop/Label: Skills", map);
			Assert.DoesNotContain("WeaponsShop", map);
			Assert.DoesNotContain("Gate", map);
			// Fog over the unlocked S1F2 is gone, while the still-locked S1F3 keeps its fog.
			Assert.Null(Find(game, "Scene_Forest/Fog/S1F2"));
			Assert.NotNull(Find(game, "Scene_Forest/Fog/S1F3"));
			Assert.Equal("(10.0, 50.0, 5.0)", CameraPosition(game).ToString());

			// S1F2 at world (-30, -20) is under screen (240, 110) with the camera at (10, 50, 5)
			string preview = game.Run("click 240 110", "wait 1", "look");
			Assert.Contains("Popup_LevelPreview/Title: Forest Village 2", preview);
			Assert.Contains("Popup_LevelPreview/Stars/Star1/Done: star", preview);
			// With SetNextWave on S1F2, its first star shows as done and the second as the next
			// wave.
			Assert.Contains("Popup_LevelPreview/Stars/Star2/Next: next wave", preview);
			Assert.DoesNotContain("Star3/Next", preview);
		}
	}

	[Fact]
	public void DragMovesTheCameraWithinBoundsAndMenuHidesTheHud()
	{
		string saves = SaveWith((game, levels) =>
		{
			Session.Call(levels, "SetLevelCompleted", "S1F1");
			Session.Call(levels, "UnlockLevel", "S1F2");
			Done(game, new[] { "forest1_dialog1_seq", "forest1_dialog9_seq" }, s_pastShops);
		});
		using (Session game = new Session(saves))
		{
			game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 2");
			// a drag that starts on S1F1 (screen 140, 110) moves the map and opens nothing
			string dragged = game.Run("drag 140 110 340 210", "wait 1", "look");
			Assert.Equal("(-20.0, 50.0, -10.0)", CameraPosition(game).ToString());
			Assert.Contains("pop-ups: \n", dragged);
			// Two full-screen drags would move the camera by -128 and -72 each time, reaching -276
			// and -154 from -20 and -10. It is expected to stop at -100 on both axes.
			game.Run("drag 0 0 1280 720", "drag 0 0 1280 720");
			Assert.Equal("(-100.0, 50.0, -100.0)", CameraPosition(game).ToString());

			string menu = game.Run("tap GameScene_WorldMap.GoToMainMenu", "wait 1", "look");
			Assert.Contains("menu UIScreen_MainMenu", menu);
			Assert.DoesNotContain("HUD/TopBar", menu);
			// With the main menu up, a drag leaves the camera where it was.
			game.Run("drag 640 360 540 360");
			Assert.Equal("(-100.0, 50.0, -100.0)", CameraPosition(game).ToString());

			string back = game.Run("tap UIScreen_MainMenu.OnPressedPlay", "wait 2", "look");
			Assert.DoesNotContain("menu UIScreen_MainMenu", back);
			// Back on the map, the HUD returns and shows the profile name.
			Assert.Contains("Scene_Forest/HUD/TopBar/Name: Ayla", back);
		}
	}

	[Fact]
	public void GatesLeadToTheSwampOrSayComingSoon()
	{
		string saves = SaveWith((game, levels) =>
		{
			foreach (string id in new[] { "S1F1", "S1F2", "S1F3", "S1F4A", "S1F5A", "S1F6A", "S1F7A", "S1F7B" }) Session.Call(levels, "SetLevelCompleted", id);
			Session.Call(levels, "UnlockLevel", "S2S1");
			Session.Call(levels, "UnlockLevel", "S3D1");
			Done(game, new[] { "forest1_dialog1_seq", "forest1_dialog9_seq" }, s_pastShops);
		});
		using (Session game = new Session(saves))
		{
			// Dragging 400 px left moves the camera 40 units in x, from (0, 50, 0) to (40, 50, 0);
			// the desert gate at x 90 moves from screen x 1540, off the 1280-wide screen, to 1140.
			game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 2", "drag 1000 360 600 360", "wait 1");
			// with the camera at (40, 50, 0) the desert gate (90, 20) is at (1140, 560), the swamp gate (90, -20) at (1140, 160)
			string soon = game.Run("click 1140 560", "wait 1", "look");
			// The desert gate answers with COMING SOON and no Cancel label, so the popup has only
			// a positive button.
			Assert.Contains("Popup_Simple/Title: COMING SOON!", soon);
			Assert.DoesNotContain("Label: Cancel", soon);

			string ask = game.Run("tap Popup_Simple.PressPositiveButton", "wait 1", "click 1140 160", "wait 1", "look");
			Assert.Contains("Popup_Simple/Title: GUARDIAN OF THRESHOLD", ask);
			Assert.Contains("Popup_Simple/Message: Beyond this gate lies the swamp", ask);

			// Accepting the swamp gate leads through the loading screen, which needs a tap, to the
			// swamp map with S2S1 open.
			string swamp = game.Run("tap Popup_Simple.PressPositiveButton", "wait 3", "tap UIScreen_Loading.OnClickScreen", "wait 2", "look");
			Assert.Contains("screens: Scene_Swamp", swamp);
			Assert.Contains("Scene_Swamp/Levels/S2S1/Progress: open", swamp);
			Assert.Contains("Scene_Swamp/Levels/S2S2/Lock: locked", swamp);
			Assert.Contains("Scene_Swamp/HUD/TopBar/Name: Ayla", swamp);
			// The move to the swamp is also stored as the current world in the level data.
			object levels = Session.Call(game.Call("GameData", "GetInstance"), "GetLevelData");
			Assert.Equal("Scene_Swamp", Session.Call(levels, "GetCurrentWorld"));
		}
	}
}
