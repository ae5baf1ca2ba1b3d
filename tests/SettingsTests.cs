/*
 * Drives the settings pop-up and the credits screen by typed commands, then checks both the text
 * that "look" prints and values read by reflection from MasterAudio, NGUITools and the GameData
 * settings. Each test makes its own Session, except the first, which opens two Sessions on one
 * save folder so that the second start must read what the first one saved. EnterWorld creates the
 * profile through GameData after the boot wait and only then taps Play, so the profile exists when
 * the world loads.
 */
using Xunit;

/// <summary>
/// Popup_Settings from the world map (applied to the audio stand-in, saved, restored at the next start) and the credits.
/// </summary>
public class SettingsTests
{
	/// <summary>
	/// Reads a public static property of a game type, with null as the target; unlike Session.Get
	/// it sees only public members.
	/// </summary>
	private static object Static(Session game, string type, string property)
	{
		return game.Type(type).GetProperty(property).GetValue(null);
	}

	/// <summary>
	/// Goes through the GameData singleton on every call, so each assertion sees the settings as
	/// the commands before it left them.
	/// </summary>
	private static object Settings(Session game)
	{
		return Session.Call(game.Call("GameData", "GetInstance"), "GetSettings");
	}

	/// <summary>Boots, makes a profile and enters its world with the HUD shown.</summary>
	private static void EnterWorld(Session game, bool create)
	{
		game.Run("wait 10");
		// Only a new profile is made here; with create false the profile and its state come from
		// the save folder, as on a second start.
		if (create) Session.Call(game.Call("GameData", "GetInstance"), "CreateNewProfile", "Ayla");
		if (create) Session.Call(game.Call("InterventionManager", "GetInstance"), "SetInterventionCompleted", "forest1_dialog1_seq");
		game.Run("tap UIScreen_MainMenu.OnPressedPlay", "wait 2");
	}

	[Fact]
	public void SettingsAreAppliedSavedAndRestoredAtTheNextStart()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			EnterWorld(game, true);
			// From the defaults, one ToggleMusic mutes music: the printed music slider drops to 0
			// while PlaylistMasterVolume stays 1. Sliding effects to 0.3 sets both
			// MasterVolumeLevel and NGUITools.soundVolume.
			string open = game.Run("tap UITopBar.OpenSettings", "wait 1", "tap Popup_Settings.ToggleMusic", "slide Popup_Settings/Sfx/Slider 0.3", "look");
			Assert.Contains("pop-ups: Popup_Settings\n", open);
			Assert.Contains("Music/Off: Music off\nPopup_Settings/Music/Slider: 0\n", open);
			Assert.Contains("Sfx/On: Effects on\nPopup_Settings/Sfx/Slider: 0.3\n", open);
			Assert.True((bool)Static(game, "MasterAudio", "PlaylistMuted"));
			Assert.Equal(1f, Static(game, "MasterAudio", "PlaylistMasterVolume"));
			Assert.Equal(0.3f, Static(game, "MasterAudio", "MasterVolumeLevel"));
			Assert.Equal(0.3f, Static(game, "NGUITools", "soundVolume"));
			Assert.True((bool)Session.Get(Settings(game), "IsMusicMuted"));

			string closed = game.Run("tap Popup_Settings.Close", "wait 1", "look");
			// An empty list after "pop-ups: " means closing left nothing open over Scene_Forest.
			Assert.Contains("screens: Scene_Forest\npop-ups: \n", closed);
			Assert.Contains("TopBar/Name: Ayla", closed);
		}
		using (Session game = new Session(saves))
		{
			EnterWorld(game, false);
			// Checked before the pop-up opens, so these values come from loading the save at
			// start, not from Popup_Settings.
			Assert.True((bool)Static(game, "MasterAudio", "PlaylistMuted"));
			Assert.Equal(0.3f, Static(game, "MasterAudio", "MasterVolumeLevel"));
			string open = game.Run("tap GameScene_WorldMap.OpenSettings", "wait 1", "look");
			Assert.Contains("Music/Off: Music off\nPopup_Settings/Music/Slider: 0\n", open);
			Assert.Contains("Popup_Settings/Sfx/Slider: 0.3\n", open);
		}
	}

	[Fact]
	public void TogglesAndSlidersFollowTheMuteRules()
	{
		using (Session game = new Session())
		{
			EnterWorld(game, true);
			// The slider is set to 0.5 before muting, so the next toggle can show that level
			// coming back.
			game.Run("tap GameScene_WorldMap.OpenSettings", "wait 1", "slide Popup_Settings/Music/Slider 0.5", "tap Popup_Settings.ToggleMusic");
			Assert.True((bool)Static(game, "MasterAudio", "PlaylistMuted"));
			string unmuted = game.Run("tap Popup_Settings.ToggleMusic", "look");
			// Unmuting restores both the slider and PlaylistMasterVolume to the 0.5 held before
			// the mute.
			Assert.Contains("Music/On: Music on\nPopup_Settings/Music/Slider: 0.5\n", unmuted);
			Assert.False((bool)Static(game, "MasterAudio", "PlaylistMuted"));
			Assert.Equal(0.5f, Static(game, "MasterAudio", "PlaylistMasterVolume"));

			// Under half a percent counts as muted.
			string low = game.Run("slide Popup_Settings/Music/Slider 0.004", "look");
			// 0.004 is below 0.005, so the slider alone turns music off and mutes the playlist.
			Assert.Contains("Music/Off: Music off", low);
			Assert.True((bool)Static(game, "MasterAudio", "PlaylistMuted"));

			// Effects muted by the slider at 0, then unmuted by the toggle at full volume.
			game.Run("slide Popup_Settings/Sfx/Slider 0");
			Assert.Equal(0f, Static(game, "MasterAudio", "MasterVolumeLevel"));
			Assert.True((bool)Session.Get(Settings(game), "IsSfxMuted"));
			string sfx = game.Run("tap Popup_Settings.ToggleSfx", "look");
			// The toggle brings effects back at 1, not at the 0 they were slid to.
			Assert.Contains("Sfx/On: Effects on\nPopup_Settings/Sfx/Slider: 1\n", sfx);
			Assert.Equal(1f, Static(game, "MasterAudio", "MasterVolumeLevel"));
			Assert.Equal(1f, Static(game, "NGUITools", "soundVolume"));
		}
	}

	[Fact]
	public void ClosingSettingsGivesTheMapItsInputBack()
	{
		using (Session game = new Session())
		{
			game.Run("wait 10");
			object data = game.Call("GameData", "GetInstance");
			Session.Call(data, "CreateNewProfile", "Ayla");
			object level = Session.Call(data, "GetLevelData");
			Session.Call(level, "SetLevelCompleted", "S1F1");
			Session.Call(level, "UnlockLevel", "S1F2");
			// Dialogs and tutorials off, as the dev menu does, so nothing else holds the map input.
			foreach (string manager in new[] { "InterventionManager", "TutorialManager" })
				game.Type(manager).GetProperty("IsEnabled").SetValue(game.Call(manager, "GetInstance"), false);
			game.Run("tap UIScreen_MainMenu.OnPressedPlay", "wait 2");
			object camera = game.Call("UnityEngine.Object", "FindObjectOfType", game.Type("CameraMovement"));
			// CameraMovement's IsEnabled is the map-input check: true on arrival, false while the
			// pop-up is open, and true again after Close.
			Assert.True((bool)Session.Call(camera, "IsEnabled"));

			game.Run("tap GameScene_WorldMap.OpenSettings", "wait 1");
			Assert.False((bool)Session.Call(camera, "IsEnabled"));
			game.Run("tap Popup_Settings.Close", "wait 1");
			Assert.True((bool)Session.Call(camera, "IsEnabled"));
		}
	}

	[Fact]
	public void CreditsOpenFromTheMainMenuAndGoBack()
	{
		using (Session game = new Session())
		{
			string credits = game.Run("wait 10", "tap UIScreen_MainMenu.GoToCredits", "wait 1", "look");
			// Credits open as a pop-up over the main menu and hide the Play button until
			// GoBackToMainMenu empties the pop-up list.
			Assert.Contains("menu UIScreen_MainMenu\npop-ups: UIScreen_Credits\n", credits);
			Assert.DoesNotContain("Buttons/Play", credits);
			string menu = game.Run("tap UIScreen_Credits.GoBackToMainMenu", "wait 1", "look");
			Assert.Contains("pop-ups: \n", menu);
			Assert.Contains("Buttons/Play/Label: Play", menu);
		}
	}
}
