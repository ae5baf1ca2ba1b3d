/*
 * Runs the game from a fresh start and checks, through "look" output and reflection calls, that
 * the boot scene comes first and the main menu follows. The second test writes a profile in one
 * session, then opens another session on the same save folder to read the profile back.
 */
using Xunit;

/// <summary>
/// The start: Scene_Boot, the logo, the loading screen and the main menu, and a save kept across starts.
/// </summary>
public class BootTests
{
	[Fact]
	public void FirstStartShowsLogoThenMainMenu()
	{
		using (Session game = new Session())
		{
			string atLogo = game.Run("wait 2", "look");
			Assert.Contains("screens: Scene_Boot", atLogo);

			string menu = game.Run("wait 8", "look");
			Assert.Contains("menu UIScreen_MainMenu", menu);
			Assert.DoesNotContain("loading", menu);
			object mainMenu = game.Call("UnityEngine.Object", "FindObjectOfType", game.Type("UIScreen_MainMenu"));
			Assert.NotNull(mainMenu);
		}
	}

	[Fact]
	public void ProfileIsSavedAndReadBackAtTheNextStart()
	{
		string saves = Session.NewSaveFolder();
		// Both sessions share one save folder, so the second start can only pass if the first
		// session wrote the profile to disk.
		using (Session first = new Session(saves))
		{
			first.Run("wait 10");
			object data = first.Call("GameData", "GetInstance");
			Session.Call(data, "CreateNewProfile", "Ayla");
		}
		using (Session second = new Session(saves))
		{
			second.Run("wait 10");
			object data = second.Call("GameData", "GetInstance");
			Assert.Equal(1, Session.Call(data, "GetProfilesCount"));
			Assert.False((bool)Session.Call(data, "IsFirstPlayer"));
			object profile = Session.Call(data, "GetCurrentProfile");
			Assert.Equal("Ayla", Session.Call(profile, "GetPlayerName"));
		}
	}
}
