/*
 * Plays the first village through the Battle helpers and checks the results pop-up: its counted-up
 * stats, the reward breakdown, the buttons and tutorials it offers, and what Continue, Restart and
 * rewarded videos store in the player data. A pause test checks that time, spawning and enemy
 * movement stop while paused and start again afterwards. Won wins the current wave and returns the
 * view just after the results pop-up appears. Get reads one field of the battle result, and Wave
 * reads the current wave of S1F1.
 */
using Xunit;

/// <summary>
/// Issue 8: the level results and their rewards, restart, and the pause menu.
/// </summary>
public class ResultsTests
{
	private static string Won(Session game)
	{
		Battle.EnterFirstVillage(game);
		Battle.Hunt(game, 240);
		// Hunting for 240 is expected to win the wave; this assertion stops the test early if it
		// did not.
		Assert.True((bool)Session.Get(Battle.Result(game), "GameSucceeded"));
		// At 1.2 seconds after the win the pop-up is open but still counting, so the total and the
		// Continue button are not shown yet.
		return game.Run("wait 1.2", "look");
	}

	private static object Get(Session game, string member) { return Session.Get(Battle.Result(game), member); }

	private static int Wave(Session game) { return (int)Session.Call(Battle.Levels(game), "GetCurrentWave", "S1F1"); }

	[Fact]
	public void WinCountsUpThenContinueStoresTheRewardsAndShowsThemOnTheMap()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = Battle.NewPlayer(saves))
		{
			string counting = Won(game);
			Assert.Contains("Popup_LevelResults/Title: VICTORY", counting);
			Assert.Contains("Popup_LevelResults/Kills/Value: ", counting);
			Assert.DoesNotContain("Popup_LevelResults/Total/Value", counting);
			Assert.DoesNotContain("Buttons/Continue/Label", counting);

			// Eight more seconds let the count finish: a base reward of 10 plus a health reward of
			// 10 at full health gives a total of 20 at 1x.
			string totals = game.Run("wait 8", "look");
			Assert.Contains("Popup_LevelResults/Kills/Value: 8", totals);
			Assert.Contains("Popup_LevelResults/Gold/Value: 316", totals);
			Assert.Contains("Popup_LevelResults/TopBar/SoftCurrency: 316", totals);
			Assert.Contains("Popup_LevelResults/Experience/Value: 38", totals);
			Assert.Contains("Popup_LevelResults/Level/Value: Level: 1", totals);
			Assert.Contains("Popup_LevelResults/BaseReward/Value: 10", totals);
			Assert.Contains("Popup_LevelResults/HealthReward/Value: 100% = 10", totals);
			Assert.Contains("Popup_LevelResults/Multiplier/Value: 1x", totals);
			Assert.Contains("Popup_LevelResults/Total/Value: 20", totals);
			Assert.Contains("Popup_LevelResults/Buttons/Restart/Label: NEXT WAVE", totals);
			Assert.Contains("Popup_LevelResults/Tutorial_Popup_LevelResults_Continue/Hint: Tap CONTINUE", totals);

			// The first win's tutorial points at Continue: tapping it there continues.
			string map = game.Run("tap Popup_LevelResults/Tutorial_Popup_LevelResults_Continue.FinishTutorial", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 1", "look");
			Assert.Contains("screens: Scene_Forest", map);
			Assert.Contains("Scene_Forest/HUD/TopBar/SoftCurrency: 316", map);
			// The hard currency of 20 is the reward total from the results, now held in the player
			// data.
			Assert.Contains("Scene_Forest/HUD/TopBar/HardCurrency: 20", map);
			// Continuing after a win moves S1F1 on to wave 2 and leaves the time scale at 1.
			Assert.Equal(2, Wave(game));
			Assert.Equal(1f, game.Call("UnityEngine.Time", "get_timeScale"));
		}
		using (Session again = new Session(saves))
		{
			again.Run("wait 10");
			Assert.Equal(2, Wave(again));
			// After a restart the player still has wave 2 and 316 soft currency, so Continue saved
			// both.
			Assert.Equal(316, Session.Call(Session.Call(Battle.Data(again), "GetPlayerData"), "GetCurrency", System.Enum.Parse(again.Type("ECurrencyType"), "SoftCurrency")));
		}
	}

	[Fact]
	public void RewardFollowsTheHealthLeftAndSkipStatsShowsTheTotalsAtOnce()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			// Waiting 32 seconds before hunting lets enemies wear the player's health down to
			// somewhere between 1 and 49 of 50.
			game.Run("wait 32");
			Battle.Hunt(game, 200);
			float health = (float)Session.Get(Battle.Player(game), "CurrentHealth");
			Assert.InRange(health, 1, 49);
			int pct = (int)(health / 50 * 100);
			// The expected bonus is recomputed from the health left: for example, 30 of 50 is 60%,
			// which falls in the 50 to 74 band and gives 5; 75% or more gives 7, 25% or more gives
			// 2, and anything lower gives 1.
			int bonus = pct >= 75 ? 7 : pct >= 50 ? 5 : pct >= 25 ? 2 : 1;
			Assert.Equal(10, Get(game, "BaseReward"));
			Assert.Equal(bonus, Get(game, "HealthReward"));
			Assert.Equal(1f, Get(game, "RewardMultiplier"));
			Assert.Equal(10 + bonus, Get(game, "RewardTotal"));
			// Earned currency and experience match the full-health win, so only the crystal reward
			// depends on health.
			Assert.Equal(316, Get(game, "EarnedSoftCurrency"));
			Assert.Equal(38, Get(game, "EarnedExperience"));

			// SkipStats, tapped 0.7 seconds in, fills in the totals at once and shows Continue.
			string skipped = game.Run("wait 0.7", "tap Popup_LevelResults.SkipStats", "look");
			Assert.Contains("Popup_LevelResults/HealthReward/Value: " + bonus, skipped);
			Assert.Contains("Popup_LevelResults/Total/Value: " + (10 + bonus), skipped);
			Assert.Contains("Popup_LevelResults/Buttons/Continue/Label: CONTINUE", skipped);
		}
	}

	[Fact]
	public void ThreeWonWavesCompleteTheLevelWithTheBossRewardAndUnlockTheNext()
	{
		string saves = Session.NewSaveFolder();
		int level;
		using (Session game = Battle.NewPlayer(saves))
		{
			Won(game);
			// Skipping the stats and finishing the Continue tutorial returns to the map before the
			// village is entered again for wave 2.
			game.Run("tap Popup_LevelResults.SkipStats", "tap Popup_LevelResults/Tutorial_Popup_LevelResults_Continue.FinishTutorial", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 1");
			Battle.EnterFirstVillage(game);
			Assert.Equal(2, Wave(game));
			Battle.Hunt(game, 240);
			string second = game.Run("wait 9", "look");
			Assert.Contains("Popup_LevelResults/Level/Value: Level: 2", second);
			Assert.Contains("Popup_LevelResults/TopBar/Level: Level: 2", second);
			// The base reward rises from 10 on wave 1 to 15 on wave 2, and to 30 on the third wave
			// below.
			Assert.Equal(15, Get(game, "BaseReward"));
			// The second win's tutorial points at NEXT WAVE.
			game.Run("tap Popup_LevelResults/Tutorial_Popup_LevelResults_Restart.FinishTutorial", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 1");
			Assert.Equal(3, Wave(game));
			Battle.Hunt(game, 300);
			Assert.True((bool)Get(game, "GameSucceeded"));
			Assert.Equal(30, Get(game, "BaseReward"));
			game.Run("wait 0.7", "tap Popup_LevelResults.SkipStats", "tap Popup_LevelResults.Continue", "wait 2");
			Assert.True((bool)Session.Call(Battle.Levels(game), "IsLevelCompleted", "S1F1"));
			// Continuing after the third win completes S1F1; the player's level is kept so it can
			// be compared after the restart.
			level = (int)Session.Call(Session.Call(Battle.Data(game), "GetPlayerData"), "GetLevel");
		}
		using (Session again = new Session(saves))
		{
			again.Run("wait 10");
			Assert.True((bool)Session.Call(Battle.Levels(again), "IsLevelCompleted", "S1F1"));
			Assert.True((bool)Session.Call(Battle.Levels(again), "IsLevelUnlocked", "S1F2"));
			// Completing S1F1 unlocks S1F2 but nothing beyond it.
			Assert.False((bool)Session.Call(Battle.Levels(again), "IsLevelUnlocked", "S1F3"));
			Assert.Equal(level, Session.Call(Session.Call(Battle.Data(again), "GetPlayerData"), "GetLevel"));
		}
	}

	[Fact]
	public void DefeatHalvesTheBaseRewardAndRestartPlaysTheSameWaveAgain()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			// Eighty seconds without fighting is expected to lose the wave.
			string lost = game.Run("wait 80", "look");
			Assert.Contains("Popup_LevelResults/Title: LOST", lost);
			Assert.Contains("Popup_LevelResults/Buttons/Restart/Label: RESTART", lost);
			// A defeat halves the base reward to 5 and gives no health reward, so the total is 5.
			Assert.Equal(5, Get(game, "BaseReward"));
			Assert.Equal(0, Get(game, "HealthReward"));
			Assert.Equal(5, Get(game, "RewardTotal"));

			Assert.Contains("Popup_LevelResults/Tutorial_Popup_LevelResults_Restart/Hint: Tap to play again", lost);
			// Continue is not offered after a defeat, and tapping it throws.
			Assert.Throws<System.ArgumentException>(() => game.Run("tap Popup_LevelResults.Continue"));
			string again = game.Run("tap Popup_LevelResults/Tutorial_Popup_LevelResults_Restart.FinishTutorial", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 1", "look");
			// Restart refills health to 50/50, stays on wave 1 and starts with a single enemy,
			// while the 5 crystals stay in the top bar.
			Assert.Contains("Scene_Gameplay/HUD/PlayerBar/Health/Label: 50/50", again);
			Assert.Contains("Scene_Gameplay/HUD/TopBar/HardCurrency: 5", again);
			Assert.DoesNotContain("Popup_LevelResults", again);
			Assert.Equal(1, Wave(game));
			Assert.True((bool)Session.Call(Battle.Game(game), "IsGameRunning"));
			Assert.Single(Battle.Enemies(game));
		}
	}

	[Fact]
	public void RewardedVideoAddsHalfTheBaseRewardAfterAWinAndAHealthBoostAfterADefeat()
	{
		using (Session game = Battle.NewPlayer())
		{
			// Unlocking S1F4A is expected to make the rewarded-video button appear on the results.
			Session.Call(Battle.Levels(game), "UnlockLevel", "S1F4A");
			string offer = Won(game) + game.Run("tap Popup_LevelResults.SkipStats", "wait 1", "look");
			Assert.Contains("Popup_LevelResults/Buttons/VideoAd/Label: GET MORE", offer);
			string ask = game.Run("tap Popup_LevelResults.WatchRewardedVideo", "look");
			// The video after a win offers half of the base reward of 10, which is 5 crystals; the
			// 20 from the win plus 5 gives 25.
			Assert.Contains("Popup_Simple/Message: By watching video you will get 5 extra crystals.", ask);
			string got = game.Run("tap Popup_Simple.PressPositiveButton", "look");
			Assert.Contains("Popup_Simple/Message: You have received 5 extra crystals.", got);
			// Once the video has been used, its button is gone.
			Assert.DoesNotContain("VideoAd", got);
			string shown = game.Run("tap Popup_Simple.PressPositiveButton", "wait 1", "look");
			Assert.Contains("Popup_LevelResults/TopBar/HardCurrency: 25", shown);
			game.Run("tap Popup_LevelResults/Tutorial_Popup_LevelResults_Continue.FinishTutorial", "wait 1");
			object player = Session.Call(Battle.Data(game), "GetPlayerData");
			Assert.Equal(25, Session.Call(player, "GetCurrency", System.Enum.Parse(game.Type("ECurrencyType"), "HardCurrency")));
		}
		using (Session game = Battle.NewPlayer())
		{
			Session.Call(Battle.Levels(game), "UnlockLevel", "S1F4A");
			Battle.EnterFirstVillage(game);
			game.Run("wait 80", "tap Popup_LevelResults.WatchRewardedVideo");
			// After a defeat the video offers a health boost of 8 instead of crystals, and the
			// next run starts at 58/58, which is 50 plus 8.
			Assert.Contains("Popup_Simple/Message: By watching video you will receive +8 health boost.", game.Run("look"));
			// Asked again after a cancel, the boost still follows the missing health.
			game.Run("tap Popup_Simple.PressNegativeButton", "tap Popup_LevelResults.WatchRewardedVideo");
			Assert.Contains("Popup_Simple/Message: By watching video you will receive +8 health boost.", game.Run("look"));
			string again = game.Run("tap Popup_Simple.PressPositiveButton", "tap Popup_Simple.PressPositiveButton", "wait 2",
				"tap UIScreen_Loading.OnClickScreen", "wait 1", "look");
			Assert.Contains("Scene_Gameplay/HUD/PlayerBar/Health/Label: 58/58", again);
			// The boost is no crystals: the top bar shows the defeat's reward alone.
			Assert.Contains("Scene_Gameplay/HUD/TopBar/HardCurrency: 5", again);
		}
	}

	[Fact]
	public void PauseStopsTimeAndSpawningUntilResumedAndExitGoesBackToTheMap()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			game.Run("wait 4", "tap GameScene_Gameplay.PauseGame");
			Assert.Contains("pop-ups: Popup_PauseMenu", game.Run("look"));
			// m_spawner is read through reflection to count spawned units, and the first enemy's
			// screen position is kept to test whether it moves.
			object spawner = Session.Get(Battle.Game(game), "m_spawner");
			int spawned = (int)Session.Call(spawner, "GetAmountSpawnedUnits");
			string where = Battle.ScreenPoint(game, Battle.Enemies(game)[0]);
			game.Run("wait 10");
			// Ten seconds of paused play leave the time scale at 0, and the spawn count and the
			// first enemy's position unchanged.
			Assert.Equal(0f, game.Call("UnityEngine.Time", "get_timeScale"));
			Assert.Equal(spawned, Session.Call(spawner, "GetAmountSpawnedUnits"));
			Assert.Equal(where, Battle.ScreenPoint(game, Battle.Enemies(game)[0]));

			game.Run("slide Popup_PauseMenu/Music/Slider 0.3");
			// The slider sets the music volume to 0.3, compared to three decimal places.
			Assert.Equal(0.3f, (float)game.Call("GameSettings", "GetMusicVolume"), 3);
			game.Run("tap Popup_PauseMenu.ResumeGame", "wait 4");
			Assert.Equal(1f, game.Call("UnityEngine.Time", "get_timeScale"));
			// Four seconds after resuming, time runs again, more units have spawned and the first
			// enemy has moved.
			Assert.True((int)Session.Call(spawner, "GetAmountSpawnedUnits") > spawned);
			Assert.NotEqual(where, Battle.ScreenPoint(game, Battle.Enemies(game)[0]));

			string map = game.Run("tap GameScene_Gameplay.PauseGame", "tap Popup_PauseMenu.ExitGame", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 1", "look");
			Assert.Contains("screens: Scene_Forest", map);
			// Leaving through the pause menu returns to the forest map with no enemies left and
			// the time scale back at 1.
			Assert.Equal(0, Battle.Count(game, "AIEnemy"));
			Assert.Equal(1f, game.Call("UnityEngine.Time", "get_timeScale"));
		}
	}
}
