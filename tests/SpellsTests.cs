/*
 * Sets up battles in S1F4A and checks spells, mana, traps and enemy effects, reading the game's
 * private fields where needed. Profile writes a level 5 save with the given crystals, weapon and
 * (id, level) skill pairs. Start boots on it, taps Play, clicks the level on the map and passes
 * the preview and loading screens. Spawn places a pooled enemy facing lower x and reports it
 * through OnEnemySpawned, and Affect drops an effect onto an enemy. The tests then advance time
 * with wait commands and compare health, speed, position and state.
 */
using System;
using Xunit;

/// <summary>
/// Issue 9: spells and mana, mines, the castle's moat, lava dyke and archers, effects, summoners and healers.
/// </summary>
public class SpellsTests
{
	/// <summary>Saves a level 5 profile that has reached S1F4A, with crystals, a weapon, and skills (id, level pairs).</summary>
	private static string Profile(int crystals, int weapon, params int[] skills)
	{
		// A new folder per call; this Session only writes it, and each test starts its own Session
		// on the result.
		string saves = Session.NewSaveFolder();
		using (Session game = new Session(saves))
		{
			game.Run("wait 10");
			object data = Battle.Data(game);
			Session.Call(data, "CreateNewProfile", "Ayla");
			WorldMapTests.SkipStory(game);
			foreach (string level in new[] { "S1F2", "S1F3", "S1F4A" }) Session.Call(Battle.Levels(game), "UnlockLevel", level);
			object player = Session.Call(data, "GetPlayerData");
			// Level 5 is the level the mana refill cost in the refill test is worked from.
			Session.Call(player, "SetCheatLevel", 5);
			Session.Call(player, "AddCurrency", Enum.Parse(game.Type("ECurrencyType"), "HardCurrency"), crystals);
			object inventory = Session.Call(data, "GetInventory");
			// The weapon is added first, then equipped by its asset from GetAssetsData rather than
			// by id.
			Session.Call(inventory, "AddWeapon", weapon);
			Session.Call(inventory, "EquipWeapon", Session.Call(Session.Call(data, "GetAssetsData"), "GetWeaponAsset", weapon));
			// Pairs again: Profile(0, 5, 26, 2) means no crystals, weapon 5, and skill 26 at level
			// 2.
			for (int i = 0; i < skills.Length; i += 2) Session.Call(player, "GiveSkill", skills[i], skills[i + 1]);
			Session.Call(data, "SaveGame");
		}
		return saves;
	}

	/// <summary>Starts the game on that save and enters S1F4A from the map, under screen (740, 110).</summary>
	private static Session Start(string saves)
	{
		Session game = new Session(saves);
		// The waits give each screen time to appear before the next tap; the last one leaves the
		// battle running for two seconds.
		game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "click 740 110", "wait 1", "tap Popup_LevelPreview.EnterLevel",
			"wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 2");
		return game;
	}

	/// <summary>Brings an enemy into the battle at x, z as the wave's spawner does.</summary>
	private static object Spawn(Session game, string prefab, float x, float z)
	{
		// Resources.Load returns the prefab; its transform is what PoolBoss.SpawnInPool copies at
		// (x, 0, z).
		object t = Session.Get(game.Call("UnityEngine.Resources", "Load", "Prefabs/" + prefab), "transform");
		object copy = game.Call("PoolBoss", "SpawnInPool", t, Vec(game, x, 0, z));
		// Turned to face x - 1, so the enemy walks toward lower x, the direction the moat, dyke
		// and summoner checks below expect.
		Session.Call(copy, "LookAt", Vec(game, x - 1, 0, z));
		// OnEnemySpawned takes the GameObject, not the transform, hence the extra Get.
		Session.Call(Battle.Game(game), "OnEnemySpawned", Session.Get(copy, "gameObject"));
		return Session.Call(copy, "GetComponent", game.Type("AIEnemy"));
	}

	private static object Vec(Session game, float x, float y, float z)
	{
		return Activator.CreateInstance(game.Type("UnityEngine.Vector3"), x, y, z);
	}

	/// <summary>
	/// Each step goes through Session.Get, so the position comes back boxed and x is read from it
	/// as a field.
	/// </summary>
	private static float X(object c) { return (float)Session.Get(Session.Get(Session.Get(c, "transform"), "position"), "x"); }

	private static float F(object o, string member) { return (float)Session.Get(o, member); }

	private static object Find(Session game, string type) { return game.Call("UnityEngine.Object", "FindObjectOfType", game.Type(type)); }

	private static bool Shooting(Session game) { return (bool)Session.Get(Find(game, "PlayerShooting"), "m_isShootingEnabled"); }

	/// <summary>
	/// CurrentState is asked for its state, and the enum name, such as Stuned or Moving, is what
	/// the tests compare.
	/// </summary>
	private static string State(object enemy) { return Session.Call(Session.Get(enemy, "CurrentState"), "GetState").ToString(); }

	/// <summary>
	/// GameObject.Find only finds active objects, so null means the object is inactive or absent.
	/// </summary>
	private static bool Active(Session game, string path) { return game.Call("UnityEngine.GameObject", "Find", path) != null; }

	/// <summary>Puts an effect on an enemy as an arrow that hits it does.</summary>
	private static void Affect(Session game, string effect, object enemy)
	{
		object t = Session.Get(game.Call("UnityEngine.Resources", "Load", "Effects/" + effect), "transform");
		// The effect is placed at the enemy's position and then given that enemy through its Enemy
		// property.
		object copy = game.Call("PoolBoss", "SpawnInPool", t, Session.Get(Session.Get(enemy, "transform"), "position"));
		game.Type("Effect").GetProperty("Enemy").SetValue(Session.Call(copy, "GetComponent", game.Type("Effect")), enemy);
	}

	[Fact]
	public void PlayerCastsASpellByDraggingItsMarkerOntoEnemies()
	{
		// The Arcane bow adds 20 mana and 20% spell damage; Explosion at level 2 does 30 + 10.
		using (Session game = Start(Profile(0, 5, 26, 2)))
		{
			string look = game.Run("wait 3", "look");
			// Three seconds in, the single owned spell is still cooling down with 5 s shown, so
			// the tap below makes no marker.
			Assert.Contains("HUD/SpellSlot0/Cooldown/Time: 5", look);
			Assert.DoesNotContain("SpellSlot1", look);
			Assert.Contains("Mana/Label: 45/45", look);
			// No trap mine or hired archer appears without its skill.
			Assert.Equal(0, Battle.Count(game, "TrapMine"));
			Assert.False(Active(game, "Scene_Gameplay/Castle/Archer0"));
			Assert.Equal("spell_explosion1", Session.Get(Session.Get(Find(game, "UISpellSlot"), "m_spellIcon"), "spriteName"));
			game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0");
			Assert.Equal(0, Battle.Count(game, "SpellMarker"));

			game.Run("wait 7");
			object boss = Spawn(game, "EnemyBoss", 20, 0);
			game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0");
			Assert.Equal(1, Battle.Count(game, "SpellMarker"));
			Assert.False(Shooting(game));
			float x = X(boss);
			look = game.Run("drag 640 360 " + Battle.ScreenPoint(game, boss), "wait 1", "look");
			// 40 × 1.2 = 48, so the boss keeps 52 of its 100, and the blast moves it toward higher
			// x.
			Assert.Equal(48f, F(Find(game, "SpellAD"), "Damage"));
			Assert.Equal(100 - 48f, F(boss, "CurrentHealth"));
			Assert.True(X(boss) > x);
			// 20 mana spent, 45 down to 25, and the cooldown now reads 8.
			Assert.Contains("Mana/Label: 25/45", look);
			Assert.Contains("HUD/SpellSlot0/Cooldown/Time: 8", look);
			Assert.Equal(0, Battle.Count(game, "SpellMarker"));
			Assert.True(Shooting(game));

			// A touch without a drag gives the marker back: nothing is spent and no arrow flies.
			object slot = Find(game, "UISpellSlot");
			// Ten seconds later the cooldown is over; a click with no drag ends the cast without
			// firing a Player-owned projectile.
			game.Run("wait 10", "tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0", "click 640 700");
			Assert.Equal(0, Battle.Count(game, "SpellMarker"));
			Assert.DoesNotContain((object[])game.Call("UnityEngine.Object", "FindObjectsOfType", game.Type("Projectile")), p => (string)Session.Get(p, "OwnerTag") == "Player");
			Assert.True(Shooting(game));
			Assert.False((bool)Session.Call(slot, "IsCooldown"));
			// This cast is dragged to an empty spot, yet mana still falls to 8 and the slot shows
			// NO MANA.
			look = game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0", "drag 640 360 900 600", "wait 0.1", "look");
			Assert.Contains("Mana/Label: 8/45", look);
			Assert.Contains("HUD/SpellSlot0/NoMana: NO MANA", look);
			// Once the cooldown ends, a touch with too little mana raises no marker and shooting
			// stays on.
			game.Run("wait 10", "tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0");
			Assert.Equal(0, Battle.Count(game, "SpellMarker"));
			Assert.True(Shooting(game));
		}
	}

	[Fact]
	public void LightningStunsWhereItStrikesAndTheTornadoWebsEveryEnemyOnItsPath()
	{
		// Mana at level 3 gives 25 + 30 mana, enough for both.
		using (Session game = Start(Profile(0, 0, 29, 1, 30, 1, 27, 3)))
		{
			game.Run("wait 15");
			object struck = Spawn(game, "EnemyBoss", 20, -20);
			object near = Spawn(game, "EnemyBoss", 10, 10), far = Spawn(game, "EnemyBoss", 30, 10);
			game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0", "drag 640 360 " + Battle.ScreenPoint(game, struck), "wait 1");
			// The strike takes 40 of 100 and stuns; 0.8 s later the x is unchanged and the enemy
			// is not ready to attack, and 0.5 s after that it is moving again.
			Assert.Equal(60f, F(struck, "CurrentHealth"));
			Assert.Equal("Stuned", State(struck));
			float x = X(struck);
			game.Run("wait 0.8");
			Assert.Equal(x, X(struck));
			Assert.False((bool)Session.Get(struck, "m_readyToAttack"));
			game.Run("wait 0.5");
			Assert.Equal("Moving", State(struck));

			// The second spell, dragged to screen (600, 460), takes 20 from the enemy at (10, 10)
			// at once and from the one at (30, 10) within 3 s; its moving object is gone 5 s after
			// that.
			game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#1", "drag 640 360 600 460", "wait 1");
			Assert.Equal(1, Battle.Count(game, "SpellMovable"));
			Assert.Equal(80f, F(near, "CurrentHealth"));
			Assert.Equal("Stuned", State(near));
			game.Run("wait 3");
			Assert.Equal(80f, F(far, "CurrentHealth"));
			Assert.Equal("Stuned", State(far));
			Assert.Equal("Moving", State(near));
			game.Run("wait 5");
			Assert.Equal(0, Battle.Count(game, "SpellMovable"));
		}
	}

	[Fact]
	public void WithTwoArrowsTheSecondArrowHurtsWhatItHits()
	{
		using (Session game = Start(Profile(0, 0, 11, 1)))
		{
			game.Run("wait 3");
			object enemy = Spawn(game, "EnemyWalker", 20, 0);
			// Aimed 3 units past the enemy's side: the first arrow misses, the second flies 1.5 units lower and hits.
			string[] at = Battle.ScreenPoint(game, enemy).Split(' ');
			game.Run("click " + at[0] + " " + (int.Parse(at[1]) + 30), "wait 2");
			// Health less CurrentHealth is the damage taken, which must fall within 10 to 15.
			Assert.InRange(F(enemy, "Health") - F(enemy, "CurrentHealth"), 10, 15);
		}
	}

	[Fact]
	public void ManaComesBackOverTimeAndTheRefillButtonBuysItWithCrystals()
	{
		using (Session fresh = Battle.NewPlayer())
		{
			Battle.EnterFirstVillage(fresh);
			// A new player in the first village has no ManaRefill button on the HUD.
			Assert.DoesNotContain("ManaRefill", fresh.Run("look"));
		}
		// At level 5, a refill of 25 mana costs 25 / 25 * 3 + 5 / 2 = 5 crystals.
		using (Session game = Start(Profile(8, 0, 26, 1)))
		{
			// The last tick of regeneration fills the bar to its maximum, so a refill then costs nothing.
			object player = Battle.Player(game);
			// m_currentMana is private and Session.Get only reads, so it is set with plain
			// reflection; 24.99 is 0.01 under the maximum of 25.
			player.GetType().GetField("m_currentMana", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(player, 24.99f);
			// After a second of regeneration, BuyMana at full mana shows a cost of 5 but spends
			// none of the 8 crystals.
			string look = game.Run("wait 1", "tap UIPlayerBar.BuyMana", "wait 10", "look");
			Assert.Contains("ManaRefill/Cost: 5", look);
			Assert.Contains("TopBar/HardCurrency: 8", look);
			look = game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0", "drag 640 360 900 600", "wait 10", "look");
			Assert.Contains("Mana/Label: 7/25", look);
			// Refilling from 7 costs 5 crystals: 8 - 5 = 3.
			look = game.Run("tap UIPlayerBar.BuyMana", "wait 1", "look");
			Assert.Contains("Mana/Label: 25/25", look);
			Assert.Contains("TopBar/HardCurrency: 3", look);

			// With 3 crystals, a 5-crystal refill is refused: mana stays at 8 and the player data
			// still holds 3.
			look = game.Run("tap GameScene_Gameplay.OnSpellSlotTouched UISpellSlot#0", "drag 640 360 900 600", "wait 10", "tap UIPlayerBar.BuyMana", "wait 1", "look");
			Assert.Contains("Mana/Label: 8/25", look);
			Assert.Contains("TopBar/HardCurrency: 3", look);
			Assert.Equal(3, Session.Call(Session.Call(Battle.Data(game), "GetPlayerData"), "GetCurrency", Enum.Parse(game.Type("ECurrencyType"), "HardCurrency")));
		}
	}

	[Fact]
	public void WithTrapMinesMinesAreLaidOverTimeAndOneBlowsUpUnderAnEnemy()
	{
		using (Session game = Start(Profile(0, 0, 17, 1)))
		{
			object[] mines = (object[])game.Call("UnityEngine.Object", "FindObjectsOfType", game.Type("TrapMine"));
			// Two mines are laid at the start, each dealing 20; after 13 s there are four.
			Assert.Equal(2, mines.Length);
			Assert.All(mines, m => Assert.Equal(20f, F(m, "Damage")));
			game.Run("wait 13");
			Assert.Equal(4, Battle.Count(game, "TrapMine"));

			object mine = mines[0];
			object at = Session.Get(Session.Get(mine, "transform"), "position");
			// The boss starts 4 units toward higher x from the first mine, on the same z, so it
			// walks onto it.
			object boss = Spawn(game, "EnemyBoss", (float)Session.Get(at, "x") + 4, (float)Session.Get(at, "z"));
			game.Run("wait 1");
			// One second on, the mine has taken 20 from the boss and hidden its model; 1.5 s later
			// the mine's object is inactive and the count falls from 4 to 3.
			Assert.Equal(80f, F(boss, "CurrentHealth"));
			Assert.False((bool)Session.Get(Session.Get(mine, "m_model"), "activeSelf"));
			game.Run("wait 1.5");
			Assert.False((bool)Session.Get(Session.Get(mine, "gameObject"), "activeSelf"));
			Assert.Equal(3, Battle.Count(game, "TrapMine"));
		}
	}

	[Fact]
	public void EnemiesCrossingTheMoatAreSlowedAndTheLavaDykeAlsoBurnsThem()
	{
		// Moat at level 1 takes 20% of the speed, in the moat between x -40 and -36.
		using (Session game = Start(Profile(0, 0, 18, 1)))
		{
			Assert.True(Active(game, "Scene_Gameplay/Moat"));
			Assert.False(Active(game, "Scene_Gameplay/LavaDyke"));
			object walker = Spawn(game, "EnemyWalker", -28, 0);
			game.Run("wait 2.5");
			// By 2.5 s the walker is in the moat at 80% of 3, which is 2.4; the third argument
			// compares to 3 decimal places.
			Assert.Equal(2.4f, F(walker, "CurrentSpeed"), 3);
			game.Run("wait 4");
			Assert.True(X(walker) < -42);
			// Past x -42 its speed is back to 3.
			Assert.Equal(3f, F(walker, "CurrentSpeed"), 3);
		}
		// The dyke takes the moat's 20% and burns 5 a second, for as long as the enemy lives.
		using (Session game = Start(Profile(0, 0, 18, 1, 23, 1)))
		{
			// With the dyke the moat object is inactive, yet the same 20% slow applies.
			Assert.False(Active(game, "Scene_Gameplay/Moat"));
			object walker = Spawn(game, "EnemyWalker", -28, 0);
			game.Run("wait 2.5");
			Assert.Equal(2.4f, F(walker, "CurrentSpeed"), 3);
			game.Run("wait 1");
			// Burning leaves it at 15 a second later and at 0 after four more.
			Assert.Equal(15f, F(walker, "CurrentHealth"));
			game.Run("wait 4");
			Assert.Equal(0f, F(walker, "CurrentHealth"));
		}
	}

	[Fact]
	public void HiredArchersShootTheEnemyNearestTheCastle()
	{
		// Hire Archer at level 1: the Hunting bow's 10 to 15, and 5 more.
		using (Session game = Start(Profile(0, 0, 38, 1)))
		{
			Assert.True(Active(game, "Scene_Gameplay/Castle/Archer0"));
			Assert.False(Active(game, "Scene_Gameplay/Castle/Archer1"));
			object boss = Spawn(game, "EnemyBoss", -20, 10);
			// Waits up to 5 s, in 0.1 s steps, for the archer's first hit.
			for (int i = 0; i < 50 && F(boss, "CurrentHealth") == 100; i++) game.Run("wait 0.1");
			Assert.InRange(100 - F(boss, "CurrentHealth"), 15, 20);
		}
		using (Session game = Start(Profile(0, 0, 38, 1, 39, 1)))
		{
			// A second hire skill, 39, turns on Archer1.
			Assert.True(Active(game, "Scene_Gameplay/Castle/Archer1"));
		}
	}

	[Fact]
	public void EffectsActOnTheEnemyTheyAreSpawnedOnForTheirTime()
	{
		// The Viper bow's arrows poison; Repeal at level 1 pushes back 2, but not a boss.
		using (Session game = Start(Profile(0, 2, 5, 1)))
		{
			object summoner = Spawn(game, "EnemySummoner", 10, -10), boss = Spawn(game, "EnemyBoss", 0, 10);
			float x = X(summoner);
			game.Run("click " + Battle.ScreenPoint(game, summoner), "wait 1.2");
			// Poison shows as the summoner's speed reading 1, then 2 once the 5 s wait is over,
			// during which it loses 12 more health; its x moves only within -1 to 0.5 in the first
			// 1.2 s.
			float health = F(summoner, "CurrentHealth");
			Assert.InRange(health, 12, 20);
			Assert.InRange(X(summoner) - x, -1, 0.5f);
			Assert.Equal(1f, F(summoner, "CurrentSpeed"));
			game.Run("wait 5");
			Assert.Equal(health - 12, F(summoner, "CurrentHealth"));
			Assert.Equal(2f, F(summoner, "CurrentSpeed"));

			x = X(boss);
			game.Run("click " + Battle.ScreenPoint(game, boss), "wait 1.2");
			// The boss is shot too but keeps advancing more than 1 unit toward lower x, at speed
			// 0.5.
			Assert.True(X(boss) - x < -1);
			Assert.Equal(0.5f, F(boss, "CurrentSpeed"));

			// Freeze holds the enemy for 3 s, then hurts it by 5.
			object frozen = Spawn(game, "EnemyBoss", 20, -20);
			Affect(game, "EffectFreeze", frozen);
			// The 0.1 s lets the freeze take hold before x is sampled.
			game.Run("wait 0.1");
			x = X(frozen);
			game.Run("wait 2.5");
			Assert.Equal("Stuned", State(frozen));
			Assert.Equal(x, X(frozen));
			Assert.Equal(100f, F(frozen, "CurrentHealth"));
			game.Run("wait 0.5");
			// The 5 of damage lands as the freeze ends and the enemy moves again.
			Assert.Equal(95f, F(frozen, "CurrentHealth"));
			Assert.Equal("Moving", State(frozen));

			Affect(game, "EffectInstantDeath", frozen);
			game.Run("wait 0.1");
			// Instant death empties health at once, and its effect object is gone within 0.1 s.
			Assert.Equal(0f, F(frozen, "CurrentHealth"));
			Assert.Equal(0, Battle.Count(game, "EffectInstantDeath"));
		}
	}

	[Fact]
	public void SummonerAddsEnemiesToTheKillsNeededAndHealerHealsAHurtAlly()
	{
		using (Session game = Start(Profile(0, 0)))
		{
			object summoner = Spawn(game, "EnemySummoner", 30, -25);
			object healer = Spawn(game, "EnemyHealer", 0, 10), boss = Spawn(game, "EnemyBoss", 2, 16);
			// Read before anything is summoned, to compare with the count after the summon.
			int toKill = (int)Session.Call(Battle.Game(game), "GetNumberEnemiesToKill");
			game.Run("click " + Battle.ScreenPoint(game, boss), "wait 1");
			float hurt = 100 - F(boss, "CurrentHealth");
			Assert.InRange(hurt, 10, 15);
			game.Run("wait 2");
			// Two seconds later the healer has given the boss back 5; the healer itself, never
			// shot, is still at 25.
			Assert.Equal(100 - hurt + 5, F(boss, "CurrentHealth"));
			Assert.Equal(25f, F(healer, "CurrentHealth"));

			game.Run("wait 3");
			// The summon adds one to the kills needed.
			Assert.Equal(toKill + 1, Session.Call(Battle.Game(game), "GetNumberEnemiesToKill"));
			// Off the spawn points' lanes, so the walker in the summoner's lane is the summoned one.
			object summoned = Battle.Enemies(game).Find(e => e != summoner && (float)Session.Get(Session.Get(Session.Get(e, "transform"), "position"), "z") == -25);
			// The summoned enemy is a walker clone, ahead of the summoner at lower x.
			Assert.Equal("EnemyWalker(Clone)", Session.Get(summoned, "name"));
			Assert.True(X(summoned) < X(summoner));
		}
	}
}
