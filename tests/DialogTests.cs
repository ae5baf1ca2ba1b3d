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
			Assert.True((bool)Session.Get(game.Call("UnityEngine.GameObject", "Find", "Popup_Dialog/Characters/Peasant"), "activeSelf"));

			Assert.Contains("Popup_Dialog/Text: Please, save the first village.", game.Run("tap Popup_Dialog.OnClick", "wait 1", "look"));
			string second = game.Run("tap Popup_Dialog.OnClick", "wait 1", "look");
			Assert.Contains("Popup_Dialog/Name: Adonia", second);
			Assert.Null(game.Call("UnityEngine.GameObject", "Find", "Popup_Dialog/Characters/Peasant"));
			Assert.True((bool)Session.Call(Interventions(game), "IsInterventionUnlocked", "forest1_dialog1_seq"));

			string after = game.Run("tap Popup_Dialog.OnClick", "wait 1", "look");
			Assert.Contains("pop-ups: \n", after);
			Assert.Contains("Tutorial_Scene_Forest_EnterVillage1/Hint: Tap the village", after);
			Assert.False((bool)Session.Call(Interventions(game), "IsInterventionUnlocked", "forest1_dialog1_seq"));
			Assert.False((bool)Session.Call(game.Call("InterventionManager", "GetInstance"), "IsIntereventionActive"));
		}
		using (Session game = new Session(saves))
		{
			string again = game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "look");
			Assert.DoesNotContain("Popup_Dialog", again);
			Assert.Contains("Tutorial_Scene_Forest_EnterVillage1/Hint: Tap the village", again);
			Assert.False((bool)Session.Call(Interventions(game), "IsInterventionUnlocked", "forest1_dialog1_seq"));
		}
	}
}
