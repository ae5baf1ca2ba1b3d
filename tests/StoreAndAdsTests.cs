/*
 * Drives the game through Session scripts and reads its objects back to check the premium key, the
 * store manager, the rewarded video and interstitial ads. OnMap brings a fresh or saved game to
 * the world map, and Data and Currency read the GameData singleton, which most assertions check.
 * Tests that pass a save folder open a second Session on that folder afterwards, so what the first
 * Session wrote to the saves is checked after a restart.
 * AndroidInAppPurchaseManager.SucceedNextPurchase is set before a purchase that should succeed;
 * when it is not set, the purchase is expected to be refused.
 */
using System;
using System.Reflection;
using Xunit;

/// <summary>
/// The premium key from the store, IAPManager's start, the free-crystals video and the interstitial rule.
/// </summary>
public class StoreAndAdsTests
{
	/// <summary>A start, Play pressed (a first player makes the profile Ayla), the opening dialog read: the world map.</summary>
	internal static Session OnMap(string saves = null)
	{
		Session game = new Session(saves);
		game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 1");
		// Only a first player gets the profile popup. A save folder that already holds a profile
		// skips this step, so the same helper serves new and saved games.
		if ((bool)Session.Call(Data(game), "IsFirstPlayer"))
		{
			game.Run("type Ayla", "tap Popup_CreateNewProfile.CreateNewProfile", "tap Popup_CreateNewProfile.PressPositiveButton");
		}
		game.Run("wait 3");
		Battle.Dialogs(game);
		return game;
	}

	internal static object Data(Session game)
	{
		return game.Call("GameData", "GetInstance");
	}

	internal static int Currency(Session game, string type)
	{
		object player = Session.Call(Data(game), "GetPlayerData");
		// Enum.Parse turns the name into the game's own ECurrencyType value, so a name that is not
		// a member of that enum throws ArgumentException rather than reading 0.
		return (int)Session.Call(player, "GetCurrency", Enum.Parse(game.Type("ECurrencyType"), type));
	}

	[Fact]
	public void PremiumKeyPopupShowsPriceAndBonusesAndARefusedPurchaseGrantsNothing()
	{
		string saves = Session.NewSaveFolder();
		using (Session game = OnMap(saves))
		{
			string popup = game.Run("tap UINavBar.GetPremiumKey", "look");
			Assert.Contains("pop-ups: Popup_PremiumKey", popup);
			Assert.Contains("Popup_PremiumKey/Price: $1.99", popup);
			Assert.Contains("Popup_PremiumKey/SoftCurrency: 15000", popup);
			Assert.Contains("Popup_PremiumKey/HardCurrency: 700", popup);

			// SucceedNextPurchase is left unset here, so the store refuses the purchase: the popup
			// stays open and HardCurrency stays at 0.
			string after = game.Run("tap Popup_PremiumKey.BuyPremiumKey", "wait 1", "look");
			Assert.Contains("pop-ups: Popup_PremiumKey", after);
			Assert.Contains("Scene_Forest/HUD/TopBar/HardCurrency: 0", after);
			Assert.False((bool)Session.Call(Data(game), "HasPremiumKey"));
			Assert.Equal(0, Currency(game, "SoftCurrency"));

			// Only the store grants the key: no button reaches the game data's own setter.
			Assert.Throws<System.ArgumentException>(() => game.Run("tap GameData.SetHasPremiumKey True"));
			Assert.False((bool)Session.Call(Data(game), "HasPremiumKey"));
		}
		// A new Session on the same folder shows that the refused purchase wrote no key into the
		// save.
		using (Session again = OnMap(saves))
		{
			Assert.False((bool)Session.Call(Data(again), "HasPremiumKey"));
		}
	}

	[Fact]
	public void InTheSwampAPurchaseMadeToSucceedByTheTestGrantsKeyBonusesAndSave()
	{
		string saves = WorldMapTests.SaveWith((game, levels) =>
		{
			Session.Call(levels, "UnlockLevel", "S2S1");
			Session.Call(levels, "SetCurrentWorld", "Scene_Swamp");
			WorldMapTests.SkipStory(game);
		});
		using (Session game = new Session(saves))
		{
			Assert.Contains("NavBar/Grid/PremiumKey/Label", game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "look"));
			// Set before tapping Buy so that the store's next purchase succeeds; the key, 15000
			// soft currency and 700 hard currency are then expected.
			game.Type("AndroidInAppPurchaseManager").GetField("SucceedNextPurchase").SetValue(null, true);
			string after = game.Run("tap UINavBar.GetPremiumKey", "tap Popup_PremiumKey.BuyPremiumKey", "wait 1", "look");
			// The trailing newline makes the pop-ups line end at Popup_Simple, so Popup_PremiumKey
			// must no longer be listed.
			Assert.Contains("pop-ups: Popup_Simple\n", after);
			Assert.Contains("Popup_Simple/Title: PURCHASE SUCCESSFUL", after);
			Assert.Contains("Scene_Swamp/HUD/TopBar/SoftCurrency: 15000", after);
			Assert.Contains("Scene_Swamp/HUD/TopBar/HardCurrency: 700", after);
			// The nav bar's PremiumKey label, seen before buying, is gone once the key is owned.
			Assert.DoesNotContain("NavBar/Grid/PremiumKey/Label", after);
			Assert.True((bool)Session.Call(Data(game), "HasPremiumKey"));
		}
		// Reloading from the folder checks that the key and both currencies were saved.
		using (Session again = new Session(saves))
		{
			Assert.DoesNotContain("NavBar/Grid/PremiumKey/Label", again.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3", "look"));
			Assert.True((bool)Session.Call(Data(again), "HasPremiumKey"));
			Assert.Equal(15000, Currency(again, "SoftCurrency"));
			Assert.Equal(700, Currency(again, "HardCurrency"));
		}
	}

	[Fact]
	public void IAPManagerReadsThePriceAndAHeldPurchaseFromTheStoreAtStart()
	{
		using (Session game = new Session())
		{
			// After one wait the manager is expected to be initialised and to have copied the
			// store's price into the static Popup_PremiumKey.PremiumKeyPrice.
			game.Run("wait 1");
			Assert.True((bool)Session.Call(game.Call("IAPManager", "GetInstance"), "IsInitialised"));
			Assert.Equal("$1.99", game.Type("Popup_PremiumKey").GetField("PremiumKeyPrice").GetValue(null));
			Assert.False((bool)Session.Call(Data(game), "HasPremiumKey"));

			// A purchase that the store holds is read by the manager when it starts.
			Type billing = game.Type("AndroidInAppPurchaseManager");
			billing.GetField("SucceedNextPurchase").SetValue(null, true);
			Session.Call(billing.GetProperty("instance").GetValue(null), "Purchase", "td2ranger_premiumkey");
			// The manager already running started before this purchase, so a second IAPManager is
			// added on a new GameObject; its start is what is expected to read the held purchase
			// and set HasPremiumKey.
			object manager = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "IAPManager");
			Session.Call(manager, "AddComponent", game.Type("IAPManager"));
			Assert.True((bool)Session.Call(Data(game), "HasPremiumKey"));
		}
	}

	[Fact]
	public void FreeCrystalsVideoPaysHalfTheFurthestLevelsFirstReward()
	{
		// OnMap without saves gives a new player with 0 crystals, so a balance of 5 afterwards is
		// the whole payout of the video.
		using (Session game = OnMap())
		{
			string offer = game.Run("tap UINavBar.WatchRewardedVideo", "look");
			Assert.Contains("Popup_Simple/Message: By watching video you will get 5 crystals.", offer);
			string reward = game.Run("tap Popup_Simple.PressPositiveButton", "look");
			Assert.Contains("Popup_Simple/Message: You have received 5 crystals.", reward);
			string map = game.Run("tap Popup_Simple.PressPositiveButton", "wait 1", "look");
			Assert.Contains("Scene_Forest/HUD/TopBar/HardCurrency: 5", map);
			Assert.Equal(5, Currency(game, "HardCurrency"));
		}
	}

	[Fact]
	public void InterstitialLoadsWithALoadingScreenOnlyOutsideTheForestWithoutTheKey()
	{
		using (Session game = OnMap())
		{
			object data = Data(game);
			object level = Session.Call(data, "GetLevelData");
			object manager = game.Call("GameSceneManager", "GetInstance");
			object ads = game.Type("Supersonic").GetProperty("Agent").GetValue(null);
			// ShowLoadingScreen followed by HideLoadingScreen is the step that may load an
			// interstitial; isInterstitialReady then reports whether one was loaded.
			Func<bool> loadAndCheck = () =>
			{
				Session.Call(manager, "ShowLoadingScreen", new object[] { null });
				Session.Call(manager, "HideLoadingScreen");
				return (bool)Session.Call(ads, "isInterstitialReady");
			};

			// The new player starts in the forest, where interstitials are off.
			Assert.False((bool)Session.Call(data, "IsShowInterstitials"));
			Assert.False(loadAndCheck());

			Session.Call(level, "SetCurrentWorld", "Scene_Swamp");
			// In the swamp but with the key, interstitials stay off.
			Session.Call(data, "SetHasPremiumKey", true);
			Assert.False((bool)Session.Call(data, "IsShowInterstitials"));
			Assert.False(loadAndCheck());

			// Of the three cases, the swamp without the key is the only one where an interstitial
			// is loaded.
			Session.Call(data, "SetHasPremiumKey", false);
			Assert.True((bool)Session.Call(data, "IsShowInterstitials"));
			Assert.True(loadAndCheck());
		}
	}

	[Fact]
	public void AfterASwampBattleContinueShowsTheInterstitialOnceAndAfterAForestBattleNone()
	{
		string saves = WorldMapTests.SaveWith((game, levels) =>
		{
			foreach (string id in new[] { "S1F1", "S1F7A" }) Session.Call(levels, "SetLevelCompleted", id);
			Session.Call(levels, "UnlockLevel", "S2S1");
			Session.Call(levels, "SetCurrentWorld", "Scene_Swamp");
			WorldMapTests.SkipStory(game);
		});
		using (Session game = new Session(saves))
		{
			game.Run("wait 10", "tap UIScreen_MainMenu.OnPressedPlay", "wait 3");
			Battle.EnterFirstVillage(game);
			Battle.Hunt(game, 240);
			// InterstitialsShown is a static counter, read after each step to count the ads shown.
			PropertyInfo shown = game.Type("Supersonic").GetProperty("InterstitialsShown");
			// The first Continue shows the interstitial and keeps Popup_LevelResults open, as the
			// newline-terminated pop-ups line checks.
			string results = game.Run("wait 0.7", "tap Popup_LevelResults.SkipStats", "tap Popup_LevelResults.Continue", "wait 1", "look");
			Assert.Equal(1, shown.GetValue(null));
			Assert.Contains("pop-ups: Popup_LevelResults\n", results);
			// The second Continue goes through the loading screen to the swamp map without another
			// ad, so the counter stays at 1.
			string map = game.Run("tap Popup_LevelResults.Continue", "wait 2", "tap UIScreen_Loading.OnClickScreen", "wait 1", "look");
			Assert.Contains("screens: Scene_Swamp", map);
			Assert.Equal(1, shown.GetValue(null));
		}
		// A new player's first forest battle: finishing the results tutorial leads to the loading
		// screen with no interstitial shown.
		using (Session game = Battle.NewPlayer())
		{
			WorldMapTests.SkipStory(game);
			Battle.EnterFirstVillage(game);
			Battle.Hunt(game, 240);
			game.Run("wait 0.7", "tap Popup_LevelResults.SkipStats", "tap Popup_LevelResults/Tutorial_Popup_LevelResults_Continue.FinishTutorial", "wait 2");
			Assert.Equal(0, game.Type("Supersonic").GetProperty("InterstitialsShown").GetValue(null));
			Assert.Contains("loading UIScreen_Loading", game.Run("look"));
		}
	}
}
