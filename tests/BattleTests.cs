using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

/// <summary>
/// A battle as the player plays it: a profile, a level entered from the map's preview, clicks on the enemies.
/// </summary>
public static class Battle
{
	/// <summary>A new player with a profile made in the pop-up, past the opening dialog, on the world map.</summary>
	public static Session NewPlayer(string saves = null)
	{
		Session game = new Session(saves);
		game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 1", "type Ayla",
			"tap Popup_CreateNewProfile.CreateNewProfile", "tap Popup_CreateNewProfile.PressPositiveButton", "wait 3");
		Dialogs(game);
		return game;
	}

	/// <summary>Taps through the dialog pop-up while one is open.</summary>
	public static void Dialogs(Session game)
	{
		for (int i = 0; i < 10 && game.Run("look").Contains("pop-ups: Popup_Dialog"); i++) game.Run("tap Popup_Dialog.OnClick", "wait 1");
	}

	public static object Data(Session game) { return game.Call("GameData", "GetInstance"); }

	public static object Levels(Session game) { return Session.Call(Data(game), "GetLevelData"); }

	public static object Result(Session game) { return Session.Call(Data(game), "GetLevelResultData"); }

	public static object Game(Session game) { return game.Call("Game", "GetInstance"); }

	public static object Player(Session game) { return Session.Call(Game(game), "GetPlayer"); }

	/// <summary>Taps the first village on the map, enters it from the preview, taps the loading screen and the dialogs away.</summary>
	public static void EnterFirstVillage(Session game, bool dialogs = true)
	{
		// S1F1 is at world (-50, -25) of the forest, under screen (140, 110).
		game.Run("click 140 110", "wait 1", "tap Popup_LevelPreview.EnterLevel", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 2");
		if (dialogs) Dialogs(game);
	}

	/// <summary>The living enemies' AIEnemy components.</summary>
	public static List<object> Enemies(Session game)
	{
		List<object> list = new List<object>();
		foreach (object e in (IEnumerable)Session.Call(Game(game), "GetEnemies"))
		{
			object ai = Session.Call(e, "GetComponent", game.Type("AIEnemy"));
			if ((float)Session.Get(ai, "CurrentHealth") > 0) list.Add(ai);
		}
		return list;
	}

	/// <summary>Where the player sees an object on the screen.</summary>
	public static string ScreenPoint(Session game, object component)
	{
		object cam = game.Call("UnityEngine.Camera", "get_main");
		object p = Session.Call(cam, "WorldToScreenPoint", Session.Get(Session.Get(component, "transform"), "position"));
		return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", Session.Get(p, "x"), Session.Get(p, "y"));
	}

	/// <summary>Clicks the first living enemy, again and again, until the battle ends or time runs out.</summary>
	public static void Hunt(Session game, float seconds)
	{
		for (float t = 0; t < seconds && !(bool)Session.Call(Game(game), "IsGameEnded"); t += 0.4f)
		{
			List<object> enemies = Enemies(game);
			if (enemies.Count == 0) game.Run("wait 0.4");
			else game.Run("click " + ScreenPoint(game, enemies[0]), "wait 0.33");
		}
	}

	public static int Count(Session game, string type)
	{
		return ((Array)game.Call("UnityEngine.Object", "FindObjectsOfType", game.Type(type))).Length;
	}
}

/// <summary>
/// Issue 7: waves, shooting, the castle, victory and defeat.
/// </summary>
public class BattleTests
{
	[Fact]
	public void PlayerClearsTheFirstWaveByClickingItsEnemies()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			string start = game.Run("wait 5", "look");
			Assert.Contains("screens: Scene_Gameplay", start);
			Assert.Contains("Scene_Gameplay/HUD/PlayerBar/Health/Label: 50/50", start);
			Assert.Contains("Scene_Gameplay/HUD/PlayerBar/Mana/Label: 25/25", start);
			Assert.Contains("Scene_Gameplay/HUD/WaveProgress: ", start);
			Assert.NotEmpty(Battle.Enemies(game));

			Battle.Hunt(game, 90);
			string end = game.Run("wait 1", "look");
			Assert.Contains("pop-ups: Popup_LevelResults", end);
			Assert.Contains("Popup_LevelResults/Title: VICTORY", end);
			Assert.True((bool)Session.Get(Battle.Result(game), "GameSucceeded"));
			Assert.Equal(8, Session.Get(Battle.Result(game), "EnemiesKilled"));
		}
	}

	[Fact]
	public void WaveIsSplitAndSpawnedAtTheSpawnPointsWithTheBossOnWave3()
	{
		using (Session game = Battle.NewPlayer())
		{
			Session.Call(Battle.Levels(game), "SetNextWave", "S1F1");
			Session.Call(Battle.Levels(game), "SetNextWave", "S1F1");
			Battle.EnterFirstVillage(game);
			object spawner = Session.Get(Battle.Game(game), "m_spawner");
			// 16 units with all three tiers: 60-30-10, the rounding goes to the easy tier.
			Assert.Equal(new[] { 11, 4, 1 }, (int[])Session.Get(spawner, "m_numberUnitsToSpawn"));
			game.Run("wait 0.5");
			// The newest enemy came out at most two spawn times (3 s at speed 3) ago, at a spawn point's lane.
			List<object> enemies = Battle.Enemies(game);
			object last = enemies[enemies.Count - 1];
			Assert.Matches("^Enemy(Walker|Ranged)\\(Clone\\)$", Session.Get(last, "name").ToString());
			string at = Session.Get(Session.Get(last, "transform"), "position").ToString();
			Assert.Matches(@"^\((4[0-9]|5[0-8])\.\d, 0\.0, (-?[12]0|0)\.0\)$", at);
			Assert.DoesNotContain(Battle.Enemies(game), e => (bool)Session.Call(e, "IsBoss"));

			game.Run("wait 19.5");
			Assert.Contains(Battle.Enemies(game), e => (bool)Session.Call(e, "IsBoss"));
		}
		using (Session game = Battle.NewPlayer())
		{
			Session.Call(Battle.Levels(game), "SetLevelCompleted", "S1F1");
			Battle.EnterFirstVillage(game);
			game.Run("wait 21");
			Assert.DoesNotContain(Battle.Enemies(game), e => (bool)Session.Call(e, "IsBoss"));
		}
	}

	[Fact]
	public void BossComesAtItsTimeAfterTheWavesUnitsAreOut()
	{
		using (Session game = Battle.NewPlayer())
		{
			Session.Call(Battle.Levels(game), "SetNextWave", "S1F1");
			Session.Call(Battle.Levels(game), "SetNextWave", "S1F1");
			// Wave 3 of S1F1 with two units: both are out after 3 s, the boss is due at 20 s.
			object wave = ((Array)Session.Get(Session.Call(Session.Call(Battle.Data(game), "GetAssetsData"), "GetLevelAsset", "S1F1"), "m_waves")).GetValue(2);
			wave.GetType().GetField("m_totalUnits", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(wave, 2);
			Battle.EnterFirstVillage(game);
			game.Run("wait 21");
			Assert.Contains(Battle.Enemies(game), e => (bool)Session.Call(e, "IsBoss"));
		}
	}

	[Fact]
	public void AfterTheDialogsEnemiesComeOneSpawnTimeApart()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			object spawner = Session.Get(Battle.Game(game), "m_spawner");
			int spawned = (int)Session.Call(spawner, "GetAmountSpawnedUnits");
			// Wave 1 of S1F1 brings one unit every 3 s: three in 9 s, however often the dialogs resumed the game.
			game.Run("wait 9");
			Assert.Equal(spawned + 3, Session.Call(spawner, "GetAmountSpawnedUnits"));
		}
	}

	[Fact]
	public void ArrowHurtsTheEnemyItMeetsAndAKillIsCountedWithItsReward()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			game.Run("wait 0.5");
			object enemy = Battle.Enemies(game)[0];
			float health = (float)Session.Get(enemy, "Health");
			game.Run("click " + Battle.ScreenPoint(game, enemy), "wait 2");
			float hurt = health - (float)Session.Get(enemy, "CurrentHealth");
			Assert.InRange(hurt, 10, 15);
			Assert.Contains("/EnemyHealthBar(Clone)/Bar: " + ((health - hurt) / health).ToString("0.###", CultureInfo.InvariantCulture), game.Run("look"));
			Assert.Equal(0, Battle.Count(game, "Projectile"));

			game.Run("click " + Battle.ScreenPoint(game, enemy), "wait 4");
			Assert.True((bool)Session.Get(enemy, "IsDead"));
			Assert.Equal(1, Session.Call(Battle.Game(game), "GetNumberKilledEnemies"));
			Assert.Equal(Session.Get(enemy, "SoftCurrencyReward"), Session.Get(Battle.Result(game), "EarnedSoftCurrency"));
			Assert.Equal(Session.Get(enemy, "ExpReward"), Session.Get(Battle.Result(game), "EarnedExperience"));
			Assert.False((bool)Session.Get(Session.Get(enemy, "gameObject"), "activeSelf"));

			// A shot into empty field flies off and is despawned.
			game.Run("click 640 700", "wait 0.1");
			Assert.Equal(1, Battle.Count(game, "Projectile"));
			game.Run("wait 2");
			Assert.Equal(0, Battle.Count(game, "Projectile"));
		}
	}

	[Fact]
	public void RangedEnemyStopsAtItsDistanceAndItsProjectilesLowerThePlayersHealth()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			object player = Battle.Player(game);
			float t = 0;
			while ((float)Session.Get(player, "CurrentHealth") == 50 && t < 60) { game.Run("wait 0.1"); t += 0.1f; }
			Assert.Equal(48f, Session.Get(player, "CurrentHealth"));
			// Walkers strike only from the castle wall; none is there yet, so the hit came from afar.
			List<object> enemies = Battle.Enemies(game);
			Assert.DoesNotContain(enemies, e => Session.Get(e, "name").ToString().StartsWith("EnemyWalker") && X(e) < -44);
			object shooter = enemies.Find(e => Session.Get(e, "name").ToString().StartsWith("EnemyRanged") && Math.Abs(X(e) + 15) < 0.5f);
			Assert.NotNull(shooter);
			float stop = X(shooter);
			game.Run("wait 3");
			Assert.Equal(stop, X(shooter));
		}
	}

	private static float X(object enemy)
	{
		return (float)Session.Get(Session.Get(Session.Get(enemy, "transform"), "position"), "x");
	}

	[Fact]
	public void CastleFallsWhenEnemiesBringHealthToZero()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game);
			string end = game.Run("wait 70", "look");
			Assert.Equal(0f, Session.Get(Battle.Player(game), "CurrentHealth"));
			Assert.Contains("Popup_LevelResults/Title: LOST", end);
			Assert.False((bool)Session.Get(Battle.Result(game), "GameSucceeded"));
			Assert.Equal(0, Session.Get(Battle.Result(game), "EnemiesKilled"));
		}
	}

	[Fact]
	public void ClicksOnAPopUpOrBeforeTheShootingDialogEndsShootNothing()
	{
		using (Session game = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(game, false);
			Assert.Contains("pop-ups: Popup_Dialog", game.Run("wait 1", "look"));
			object enemy = Battle.Enemies(game)[0];
			game.Run("click " + Battle.ScreenPoint(game, enemy), "wait 1");
			Assert.Equal(0, Battle.Count(game, "Projectile"));

			Battle.Dialogs(game);
			game.Run("tap GameScene_Gameplay.PauseGame", "click " + Battle.ScreenPoint(game, enemy), "wait 1");
			Assert.Equal(0, Battle.Count(game, "Projectile"));
			Assert.Equal(Session.Get(enemy, "Health"), Session.Get(enemy, "CurrentHealth"));
			game.Run("tap Popup_PauseMenu.ResumeGame", "click " + Battle.ScreenPoint(game, enemy), "wait 0.1");
			Assert.Equal(1, Battle.Count(game, "Projectile"));
		}
	}
}
