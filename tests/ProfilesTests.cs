/*
 * Covers the create-profile pop-up, the profiles list, and how the current profile is chosen and
 * kept across restarts. Commands are written as newline-separated strings that Run splits into the
 * session's command list. EnterWorld is appended wherever the loading screen must be tapped
 * through to reach the map. Panel finds the UIProfile panel showing a given player, so tests can
 * tap Select or Delete on it by index.
 */
using System.IO;
using Xunit;

/// <summary>
/// New player and profiles: the create pop-up, the profiles list (select, delete), and saves read back at the next start.
/// </summary>
public class ProfilesTests
{
	/// <summary>
	/// Three seconds of loading, a tap on the loading screen to go on, then two seconds for the
	/// world to appear.
	/// </summary>
	private const string EnterWorld = "wait 3\ntap UIScreen_Loading.OnClickScreen\nwait 2";

	private static object Data(Session game)
	{
		return game.Call("GameData", "GetInstance");
	}

	private static string Run(Session game, string commands)
	{
		// Splitting on '\n' turns one string into separate commands, so no single command can
		// itself contain a newline.
		return game.Run(commands.Split('\n'));
	}

	/// <summary>The index (as UIProfile#N) of the active panel showing that player.</summary>
	private static string Panel(Session game, string name)
	{
		// The index is the panel's position in the FindObjectsOfType result, used as the
		// UIProfile#N tap argument; when no active panel shows that name the method returns null.
		object[] panels = (object[])game.Call("UnityEngine.Object", "FindObjectsOfType", game.Type("UIProfile"));
		for (int i = 0; i < panels.Length; i++)
		{
			if ((string)Session.Call(Session.Call(panels[i], "GetProfileData"), "GetPlayerName") == name) return "UIProfile#" + i;
		}
		return null;
	}

	[Fact]
	public void FirstPlayerCancelsThenCreatesProfileAndEntersWorld()
	{
		using (Session game = new Session())
		{
			// A first player who presses Play goes straight to the create pop-up, whose input
			// label shows the default name.
			string popup = Run(game, "wait 10\ntap UIScreen_MainMenu.OnPressedPlay\nwait 1\nlook");
			Assert.Contains("pop-ups: Popup_CreateNewProfile\n", popup);
			Assert.Contains("Popup_CreateNewProfile/Input/Label: Agorai", popup);
			Assert.DoesNotContain("Buttons/Play", popup);

			// Cancelling keeps the player a first player and leaves the Play button on the menu.
			string menu = Run(game, "tap Popup_CreateNewProfile.PressNegativeButton\nwait 1\nlook");
			Assert.Contains("pop-ups: \n", menu);
			Assert.Contains("Buttons/Play/Label: Play", menu);
			Assert.True((bool)Session.Call(Data(game), "IsFirstPlayer"));

			// A name emptied by the player gives the default name: the tap deselects the input, whose label then shows it.
			string world = Run(game, "tap UIScreen_MainMenu.OnPressedPlay\nwait 1\ntype \ntap Popup_CreateNewProfile.CreateNewProfile\n"
				+ "tap Popup_CreateNewProfile.PressPositiveButton\nwait 3\nlook");
			Assert.Contains("screens: Scene_Forest\n", world);
			Assert.Contains("TopBar/Name: Agorai", world);
			Assert.Contains("TopBar/Level: Level: 1", world);

			object data = Data(game);
			Assert.Equal(1, Session.Call(data, "GetProfilesCount"));
			Assert.Equal("Agorai", Session.Call(Session.Call(data, "GetPlayerData"), "GetPlayerName"));
			object level = Session.Call(data, "GetLevelData");
			// A new profile starts with only S1F1 unlocked and weapon 0 owned and equipped, and
			// its save file is written at once.
			Assert.True((bool)Session.Call(level, "IsLevelUnlocked", "S1F1"));
			Assert.False((bool)Session.Call(level, "IsLevelUnlocked", "S1F2"));
			Assert.NotNull(Session.Call(data, "GetInterventionsData"));
			Assert.NotNull(Session.Call(data, "GetTutorialsData"));
			object inventory = Session.Call(data, "GetInventory");
			Assert.True((bool)Session.Call(inventory, "HasWeapon", 0));
			Assert.NotNull(Session.Call(inventory, "GetEquippedWeapon"));
			string file = (string)Session.Call(Session.Call(data, "GetCurrentProfile"), "GetSaveFileName");
			// The save file name comes back without an extension, so ".dat" is appended here.
			Assert.True(File.Exists(Path.Combine(game.SaveFolder, file + ".dat")));
		}
	}

	[Fact]
	public void ReturningPlayerEntersSavedWorldWithSavedPlayerAfterRestart()
	{
		string saves = Session.NewSaveFolder();
		using (Session first = new Session(saves))
		{
			first.Run("wait 10");
			object data = Data(first);
			Session.Call(data, "CreateNewProfile", "Ayla");
			Session.Call(Session.Call(data, "GetPlayerData"), "AddCurrency", first.Type("ECurrencyType").GetField("SoftCurrency").GetValue(null), 250);
			Session.Call(Session.Call(data, "GetLevelData"), "UnlockLevel", "S1F2");
			foreach (string dialog in new[] { "forest1_dialog1_seq", "forest1_dialog9_seq" })
				Session.Call(first.Call("InterventionManager", "GetInstance"), "SetInterventionCompleted", dialog);
			Session.Call(data, "SaveGame");
		}
		using (Session second = new Session(saves))
		{
			string world = Run(second, "wait 10\ntap UIScreen_MainMenu.OnPressedPlay\nwait 2\nlook");
			Assert.Contains("screens: Scene_Forest\n", world);
			Assert.Contains("pop-ups: \n", world);
			Assert.Contains("TopBar/Name: Ayla", world);
			Assert.Contains("TopBar/SoftCurrency: 250", world);
			object data = Data(second);
			Assert.True((bool)Session.Call(data, "IsGameSaveLoaded"));
			Assert.True((bool)Session.Call(Session.Call(data, "GetLevelData"), "IsLevelUnlocked", "S1F2"));
			Assert.Equal("Ayla", Session.Call(Session.Call(data, "GetCurrentProfile"), "GetPlayerName"));
		}
	}

	[Fact]
	public void ProfilesListCreatesSelectsAndDeletesButNeverTheCurrentProfile()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			game.Run("wait 10");
			// Interventions are switched off so that the opening dialog does not cover the
			// profiles list.
			Session.Call(game.Call("InterventionManager", "GetInstance"), "set_IsEnabled", false);
			Session.Call(Data(game), "CreateNewProfile", "Ayla");
			string list = Run(game, "tap UIScreen_MainMenu.ShowProfiles\nwait 1\nlook");
			Assert.Contains("Profile(Clone)/Name: Ayla", list);
			Assert.Contains("Profile(Clone)/Level: Level 1", list);
			Assert.Matches(@"Profile\(Clone\)/Date: \d\d-\d\d-\d{4}", list);
			// With one profile, the list is expected to show two empty new-profile slots and no
			// Delete button, because the only profile is the current one.
			Assert.Equal(2, list.Split("NewProfile(Clone)/Label").Length - 1);
			Assert.DoesNotContain("Delete/Label", list);

			// Cancelling the create pop-up opened from the list returns to the list, not to the
			// main menu.
			string back = Run(game, "tap Popup_Profiles.CreateNewProfile\nwait 1\ntap Popup_CreateNewProfile.PressNegativeButton\nwait 1\nlook");
			Assert.Contains("pop-ups: Popup_Profiles\n", back);
			Assert.DoesNotContain("Buttons/Play", back);

			string world = Run(game, "tap Popup_Profiles.CreateNewProfile\nwait 1\ntype Brom\ntap Popup_CreateNewProfile.CreateNewProfile\n"
				+ "tap Popup_CreateNewProfile.PressPositiveButton\n" + EnterWorld + "\nlook");
			Assert.Contains("TopBar/Name: Brom", world);
			// The new profile's file path is kept so later steps can check that selecting another
			// profile leaves the file and deleting the profile removes it.
			string bromFile = Path.Combine(saves, Session.Call(Session.Call(Data(game), "GetCurrentProfile"), "GetSaveFileName") + ".dat");

			list = Run(game, "tap GameScene_WorldMap.GoToMainMenu\nwait 2\ntap UIScreen_MainMenu.ShowProfiles\nwait 1\nlook");
			// Two profiles now fill two of the three slots, leaving one empty slot, and only the
			// profile that is not current gets a Delete button.
			Assert.Equal(1, list.Split("Delete/Label").Length - 1);
			Assert.Equal(1, list.Split("NewProfile(Clone)/Label").Length - 1);

			// Selecting the first profile enters its world and makes it current, and the other
			// profile's file stays in place.
			world = Run(game, "tap Popup_Profiles.SelectProfile " + Panel(game, "Ayla") + "\n" + EnterWorld + "\nlook");
			Assert.Contains("TopBar/Name: Ayla", world);
			Assert.True(File.Exists(bromFile));

			Run(game, "tap GameScene_WorldMap.GoToMainMenu\nwait 2\ntap UIScreen_MainMenu.ShowProfiles\nwait 1");
			// Deleting asks first, through a Popup_Simple stacked over the list.
			string warning = Run(game, "tap Popup_Profiles.DisplayDeleteWarning " + Panel(game, "Brom") + "\nwait 1\nlook");
			Assert.Contains("pop-ups: Popup_Profiles, Popup_Simple\n", warning);
			Assert.Contains("Popup_Simple/Title: DELETE PROFILE", warning);
			// Confirming removes the panel, frees its slot so there are two empty slots again,
			// deletes the file and drops the count to 1.
			list = Run(game, "tap Popup_Simple.PressPositiveButton\nwait 1\nlook");
			Assert.Contains("pop-ups: Popup_Profiles\n", list);
			Assert.DoesNotContain("Brom", list);
			Assert.Equal(2, list.Split("NewProfile(Clone)/Label").Length - 1);
			Assert.False(File.Exists(bromFile));
			Assert.Equal(1, Session.Call(Data(game), "GetProfilesCount"));

			string menu = Run(game, "tap Popup_Profiles.GoBackToMainMenu\nwait 1\nlook");
			Assert.Contains("pop-ups: \n", menu);
			Assert.Contains("Buttons/Profiles/Label: Profiles", menu);
		}
		using (Session again = new Session(saves))
		{
			// After the restart the first profile is still current and the deleted one stays gone.
			string list = Run(again, "wait 10\ntap UIScreen_MainMenu.ShowProfiles\nwait 1\nlook");
			Assert.Contains("Profile(Clone)/Name: Ayla", list);
			Assert.DoesNotContain("Brom", list);
			Assert.Equal("Ayla", Session.Call(Session.Call(Data(again), "GetCurrentProfile"), "GetPlayerName"));
		}
	}

	[Fact]
	public void SelectedProfileKeepsItsOwnLevelWhenTheGameStopsRightAfter()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			Session.Call(Data(game), "CreateNewProfile", "Brom");
			// The map session already holds the first profile; a second profile is created,
			// becomes current and gets 45 experience before the player switches back.
			Run(game, "tap GameScene_WorldMap.GoToDevMenu\ntap UIScreen_DevMenu.GiveExp45\ntap UIScreen_DevMenu.GoBackToWorldScreen\nwait 1\n"
				+ "tap GameScene_WorldMap.GoToMainMenu\nwait 2\ntap UIScreen_MainMenu.ShowProfiles\nwait 1");
			// The session ends right after this selection, so the second profile's level must
			// already be saved by then.
			Run(game, "tap Popup_Profiles.SelectProfile " + Panel(game, "Ayla"));
		}
		using (Session again = new Session(saves))
		{
			string list = Run(again, "wait 10\ntap UIScreen_MainMenu.ShowProfiles\nwait 1\nlook").Replace("\r", "");
			// Level 1 for the first profile and Level 2 for the second show that each kept its own
			// progress; carriage returns are removed so the newline-anchored checks match.
			Assert.Contains("Name: Ayla\nPopup_Profiles/ScrollView/Grid/Profile(Clone)/Level: Level 1\n", list);
			Assert.Contains("Name: Brom\nPopup_Profiles/ScrollView/Grid/Profile(Clone)/Level: Level 2\n", list);
		}
	}
}
