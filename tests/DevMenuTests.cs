/*
 * Exercises the developer menu reached from the world map, the loading screen's tip picker and the
 * SGKeyValueStore file store, mostly through reflection on the game's singletons and "look" text.
 * Several tests reuse one save folder across sessions to check whether what one session did
 * survives a restart. TipsDrawn samples the tip picker repeatedly and maps tip texts back to tip
 * names, so assertions can compare sorted name lists. The key-value store tests write into the
 * session's save folder and check that the file appears and disappears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

/// <summary>
/// The dev menu, the loading screen's tips and SGKeyValueStore.
/// </summary>
public class DevMenuTests
{
	[Fact]
	public void DevMenuGivesCurrenciesAndExperienceShownOnBothTopBarsAndSaved()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			Assert.Contains("pop-ups: UIScreen_DevMenu", game.Run("tap GameScene_WorldMap.GoToDevMenu", "look"));
			// Soft currency 1000 + 10000 gives 11000 and hard currency 10 + 100 gives 110; the
			// assertions below expect the 45 experience to lift the player from level 1 to level
			// 2.
			string menu = game.Run("tap UIScreen_DevMenu.GiveHardCurrency10", "tap UIScreen_DevMenu.GiveHardCurrency100",
				"tap UIScreen_DevMenu.GiveSoftCurrency1000", "tap UIScreen_DevMenu.GiveSoftCurrency10000",
				"tap UIScreen_DevMenu.GiveExp45", "wait 1", "look");
			Assert.Contains("UIScreen_DevMenu/TopBar/SoftCurrency: 11000", menu);
			Assert.Contains("UIScreen_DevMenu/TopBar/HardCurrency: 110", menu);
			Assert.Contains("UIScreen_DevMenu/TopBar/Level: Level: 2", menu);

			string map = game.Run("tap UIScreen_DevMenu.GoBackToWorldScreen", "wait 1", "look");
			// An empty pop-up list shows the dev menu has closed; carriage returns are stripped so
			// the check holds whatever line endings "look" produces.
			Assert.Contains("pop-ups: \n", map.Replace("\r", ""));
			Assert.Contains("Scene_Forest/HUD/TopBar/SoftCurrency: 11000", map);
			Assert.Contains("Scene_Forest/HUD/TopBar/HardCurrency: 110", map);
			Assert.Contains("Scene_Forest/HUD/TopBar/Level: Level: 2", map);
		}
		// A new session on the same folder reads the totals back, so the dev menu's grants must
		// have been saved.
		using (Session again = StoreAndAdsTests.OnMap(saves))
		{
			Assert.Equal(11000, StoreAndAdsTests.Currency(again, "SoftCurrency"));
			Assert.Equal(110, StoreAndAdsTests.Currency(again, "HardCurrency"));
		}
	}

	[Fact]
	public void WithSavingOffNothingIsKeptAcrossARestartAndWithItOnAgainItIs()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			// Saving is switched off before the grant, so the 1000 soft currency lives only in
			// this session's memory.
			game.Run("tap GameScene_WorldMap.GoToDevMenu", "tap UIScreen_DevMenu.DisableSaving",
				"tap UIScreen_DevMenu.GiveSoftCurrency1000", "tap UIScreen_DevMenu.GoBackToWorldScreen", "wait 1");
			Assert.Equal(1000, StoreAndAdsTests.Currency(game, "SoftCurrency"));
		}
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			// The restart shows zero, so nothing was written; toggling Disable and then Enable
			// turns saving back on before the hard-currency grant.
			Assert.Equal(0, StoreAndAdsTests.Currency(game, "SoftCurrency"));
			game.Run("tap GameScene_WorldMap.GoToDevMenu", "tap UIScreen_DevMenu.DisableSaving",
				"tap UIScreen_DevMenu.EnableSaving", "tap UIScreen_DevMenu.GiveHardCurrency10");
		}
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			// The third session finds the 10 hard currency, so the re-enabled saving did write it.
			Assert.Equal(10, StoreAndAdsTests.Currency(game, "HardCurrency"));
		}
	}

	[Fact]
	public void ResetRemoveKeyUnlockAndDialogsOffChangeTheGameData()
	{
		using (Session game = StoreAndAdsTests.OnMap())
		{
			object data = StoreAndAdsTests.Data(game);
			object level = Session.Call(data, "GetLevelData");
			// The premium key is set directly on the data so that RemovePremiumKey later has
			// something to clear.
			Session.Call(data, "SetHasPremiumKey", true);
			game.Run("tap GameScene_WorldMap.GoToDevMenu", "tap UIScreen_DevMenu.GiveSoftCurrency10000",
				"tap UIScreen_DevMenu.GiveExp45", "tap UIScreen_DevMenu.UnlockLevels", "wait 1");
			// S2S8 belongs to another world, which shows UnlockLevels reaches past the first
			// world.
			Assert.True((bool)Session.Call(level, "IsLevelUnlocked", "S2S8"));
			// The current world is moved away from the forest so that the reset's return to
			// Scene_Forest can be observed.
			Session.Call(level, "SetCurrentWorld", "Scene_Swamp");

			string menu = game.Run("tap UIScreen_DevMenu.ResetGameData", "tap UIScreen_DevMenu.RemovePremiumKey",
				"tap UIScreen_DevMenu.DisableInterventions", "wait 1", "look");
			// After the reset the data is back to a new player's state: zero soft currency, level
			// 1, only S1F1 unlocked, the forest as current world and weapon 0 owned. The level
			// object fetched before the reset is the one queried, so these checks rely on the
			// reset changing it in place.
			Assert.Contains("UIScreen_DevMenu/TopBar/SoftCurrency: 0", menu);
			Assert.Contains("UIScreen_DevMenu/TopBar/Level: Level: 1", menu);
			Assert.False((bool)Session.Call(level, "IsLevelUnlocked", "S1F2"));
			Assert.True((bool)Session.Call(level, "IsLevelUnlocked", "S1F1"));
			Assert.Equal("Scene_Forest", Session.Call(level, "GetCurrentWorld"));
			Assert.True((bool)Session.Call(Session.Call(data, "GetInventory"), "HasWeapon", 0));
			Assert.False((bool)Session.Call(data, "HasPremiumKey"));
			// DisableInterventions is expected to switch off both the intervention manager and the
			// tutorial manager.
			Assert.False((bool)Session.Get(game.Call("InterventionManager", "GetInstance"), "IsEnabled"));
			Assert.False((bool)Session.Get(game.Call("TutorialManager", "GetInstance"), "IsEnabled"));
		}
	}

	[Fact]
	public void LevelsMissingFromAnOlderSaveCanStillBeUnlocked()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			// A save written before S1F2 was in the level table.
			object data = StoreAndAdsTests.Data(game);
			// m_levelWave is read through reflection and its Remove call drops the S1F2 key before
			// SaveGame writes the file.
			Session.Call(Session.Get(Session.Call(data, "GetLevelData"), "m_levelWave"), "Remove", "S1F2");
			Session.Call(data, "SaveGame");
		}
		using (Session game = StoreAndAdsTests.OnMap(saves))
		{
			// UnlockLevels has to unlock S1F2 even though the loaded save had no entry for it, and
			// S1F3 after it.
			game.Run("tap GameScene_WorldMap.GoToDevMenu", "tap UIScreen_DevMenu.UnlockLevels", "wait 1");
			object level = Session.Call(StoreAndAdsTests.Data(game), "GetLevelData");
			Assert.True((bool)Session.Call(level, "IsLevelUnlocked", "S1F2"));
			Assert.True((bool)Session.Call(level, "IsLevelUnlocked", "S1F3"));
		}
	}

	[Fact]
	public void LoadingScreenShowsATipValidAtTheProgressForAWorldNotForTheMainMenu()
	{
		using (Session game = new Session())
		{
			// At 5.2 seconds the game is loading the main menu, and that loading screen carries no
			// tip.
			string menuLoading = game.Run("wait 5.2", "look");
			Assert.Contains("loading UIScreen_Loading", menuLoading);
			Assert.DoesNotContain("UIScreen_Loading/Tip", menuLoading);

			// Creating a profile from the profiles list leads into the first world, and that
			// loading screen does show a tip.
			string worldLoading = game.Run("wait 5", "tap UIScreen_MainMenu.ShowProfiles", "wait 1", "tap Popup_Profiles.CreateNewProfile",
				"wait 1", "type Ayla", "tap Popup_CreateNewProfile.CreateNewProfile", "tap Popup_CreateNewProfile.PressPositiveButton", "look");
			Assert.Contains("loading UIScreen_Loading", worldLoading);
			Assert.Matches("UIScreen_Loading/Tip: (Tap a village|Beat all three|The more health)", worldLoading);
			object data = StoreAndAdsTests.Data(game);
			object tips = game.Call("TipsManager", "GetInstance");
			// With a new profile only three tips qualify, and the 80 draws in TipsDrawn are
			// expected to hit each of them.
			Assert.Equal("EnterVillage Health Stars", TipsDrawn(tips));

			// A tip is hidden once its InvalidAt level is unlocked, and shown once its ValidAt level or a variant is.
			object level = Session.Call(data, "GetLevelData");
			Session.Call(level, "SetLevelCompleted", "S1F2");
			Session.Call(level, "SetLevelCompleted", "S1F3");
			// Starting from EnterVillage Health Stars, completing S1F2 and S1F3 removes
			// EnterVillage and adds SkillsShop and WeaponsShop; completing S1F4A then adds
			// ManaRefill.
			Assert.Equal("Health SkillsShop Stars WeaponsShop", TipsDrawn(tips));
			Session.Call(level, "SetLevelCompleted", "S1F4A");
			Assert.Equal("Health ManaRefill SkillsShop Stars WeaponsShop", TipsDrawn(tips));
		}
	}

	[Fact]
	public void KeyValueStoreKeepsItsValuesThroughItsFileAndDeletesIt()
	{
		using (Session game = new Session())
		{
			Type storeType = game.Type("SGKeyValueStore");
			// A fixed timestamp lets the read-back compare for exact equality.
			DateTime when = new DateTime(2016, 5, 4, 3, 2, 1);
			// The store is named "options", and the test expects its file to be options.dat in the
			// session's save folder.
			object store = Activator.CreateInstance(storeType, "options");
			Session.Call(store, "SetInt", "Runs", 3);
			Session.Call(store, "SetFloat", "Volume", 0.5f);
			Session.Call(store, "SetString", "Name", "Ayla");
			Session.Call(store, "SetBool", "Music", true);
			Session.Call(store, "SetDateTime", "Last", when);
			Session.Call(store, "Save");
			string file = Path.Combine(game.SaveFolder, "options.dat");
			Assert.True(File.Exists(file));

			object read = Activator.CreateInstance(storeType, "options");
			// Runs is set to 9 before Load and 3 comes back, so loading overwrites values already
			// in memory.
			Session.Call(read, "SetInt", "Runs", 9);
			Session.Call(read, "Load");
			Assert.Equal(3, Session.Call(read, "GetInt", "Runs", 0));
			Assert.Equal(0.5f, Session.Call(read, "GetFloat", "Volume", 0f));
			Assert.Equal("Ayla", Session.Call(read, "GetString", "Name", ""));
			Assert.Equal(true, Session.Call(read, "GetBool", "Music", false));
			Assert.Equal(when, Session.Call(read, "GetDateTime", "Last", DateTime.MinValue));

			// Delete removes the file and also empties the store in memory, so Count reads 0.
			Session.Call(read, "Delete");
			Assert.False(File.Exists(file));
			Assert.Equal(0, Session.Get(read, "Count"));
			// With the file gone, Load on a fresh store leaves that store's own value of 7 in
			// place instead of failing.
			object kept = Activator.CreateInstance(storeType, "options");
			Session.Call(kept, "SetInt", "Runs", 7);
			Session.Call(kept, "Load");
			Assert.Equal(7, Session.Call(kept, "GetInt", "Runs", 0));
		}
	}

	[Fact]
	public void KeyValueStoreRefusesAFileHoldingAnotherType()
	{
		using (Session game = new Session())
		{
			// The Hashtable holds a List<int>, a type the store is expected to reject while
			// deserializing.
			Hashtable foreign = new Hashtable();
			foreign["Runs"] = 3;
			foreign["Scores"] = new List<int> { 1, 2 };
			using (FileStream file = File.Create(Path.Combine(game.SaveFolder, "options.dat")))
			{
				new BinaryFormatter().Serialize(file, foreign);
			}
			object store = Activator.CreateInstance(game.Type("SGKeyValueStore"), "options");
			// Load must throw a SerializationException whose message contains "unexpected type"
			// rather than accept the foreign data.
			Assert.Contains("unexpected type", Assert.Throws<SerializationException>(() => Session.Call(store, "Load")).Message);
		}
	}

	/// <summary>The names of the tips that GetRandomTip gives in many draws, sorted.</summary>
	private static string TipsDrawn(object tips)
	{
		Dictionary<string, string> names = new Dictionary<string, string>();
		// Tips are keyed by text because GetRandomTip returns a text; this map turns each draw
		// back into the tip's name.
		foreach (object tip in (IEnumerable)Session.Get(tips, "m_tips")) names[(string)Session.Get(tip, "Text")] = (string)Session.Get(tip, "Name");
		SortedSet<string> seen = new SortedSet<string>();
		// Eighty draws make it likely that each eligible tip appears at least once; the SortedSet
		// drops repeats and orders the names so the joined string is stable.
		for (int i = 0; i < 80; i++) seen.Add(names[(string)Session.Call(tips, "GetRandomTip")]);
		return string.Join(" ", seen);
	}
}
