/*
 * Singleton holding all save data: a main save with profiles, the current profile, settings and
 * the premium flag, and a per-profile game save with player, level, intervention and tutorial
 * data. Call order matters: Initialise runs from Awake, LoadGameData reads the main save, then
 * LoadGameSave or CreateNewProfile must run before SaveGame. SaveGame writes both files and
 * re-sorts profiles newest first. Feature unlocks and interstitial checks read the loaded level
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Utils;

public class GameData : MonoBehaviour {
	public const int PREMIUM_KEY_SOFT_CURRENCY_BOOST = 20;
	public const int PREMIUM_KEY_HARD_CURRENCY_BOOST = 20;
	public const int PREMIUM_KEY_XP_BOOST = 20;
	
	/// <summary>
	/// Set by the first Awake only; later instances still run Initialise but are not reachable
	/// through GetInstance.
	/// </summary>
	private static GameData s_instance = null;
	
	private SGSaveFile m_mainSaveFile;
	private SGSaveFile m_gameSaveFile;
	
	private List<GameDataProfile> m_profilesData;
	private GameDataProfile m_currentProfile;
	
	private GameDataPlayer m_playerData;
	private GameDataLevel m_levelData;
	private GameDataLevelResult m_levelResultData;
	private GameDataAssets m_assets;
	private GameDataSettings m_settings;
	private GameDataInterventions m_interventionsData;
	private GameDataTutorials m_tutorialsData;
	private Inventory m_inventory;
	
	private bool m_isMainSaveLoaded = false;
	private bool m_isGameSaveLoaded = false;
	private bool m_isInitialised = false;
	private bool m_hasPremiumKey;
	
	private Dictionary<string, string> m_featureUnlocks;
	
	private bool m_enableSave = true;

	public GameData() {
		m_mainSaveFile = new SGSaveFile("save_main");
		m_levelResultData = new GameDataLevelResult();
		m_inventory = new Inventory();
		
		// Maps a feature name to the level id that must be unlocked for it.
		m_featureUnlocks = new Dictionary<string, string>() {
			{"SkillsShop", "S1F2"},
			{"WeaponsShop", "S1F3"},
			{"ManaRefill", "S1F4A"},
			{"RewardedVideos", "S1F4A"}
		};
	}
	
	public void Initialise() {
		if (m_isInitialised) {
			return;
		}

		// Assets are created here or in LoadAssets, whichever runs first; their contents load only
		// in LoadAssets.
		if (m_assets == null) {
			m_assets = new GameDataAssets();
		}
		
		if (!ES2.initialised) {
			ES2.Init();
		}
		
		SkillSystem.Initialise();
		m_isInitialised = true;
	}
	
	public void LoadAssets() {
		if (m_assets == null) {
			m_assets = new GameDataAssets();
		}
		m_assets.LoadAllAssets();
	}

	public void LoadGameData() {
		// With no profiles the current profile stays null; with some, the stored current profile
		// is used, falling back to the first, which is the newest since saves sort newest first.
		m_profilesData = m_mainSaveFile.LoadList<GameDataProfile>("Profiles");
		m_currentProfile = null;
		if (m_profilesData == null) {
			m_profilesData = new List<GameDataProfile>();
		} else if (m_profilesData.Count > 0) {
			m_currentProfile = m_mainSaveFile.Load<GameDataProfile>("CurrentProfile");
			if (m_currentProfile == null) {
				m_currentProfile = m_profilesData[0];
			}
		}
		
		m_settings = m_mainSaveFile.Load<GameDataSettings>("Settings");
		if (m_settings == null) {
			m_settings = new GameDataSettings();
		}
		
		// Audio settings are applied only when a MasterAudio instance exists; muted effects are
		// set to volume 0 rather than through a mute call.
		if (MasterAudio.Instance != null) {
			MasterAudio.PlaylistMasterVolume = m_settings.MusicVolume;
			if (m_settings.IsMusicMuted) {
				MasterAudio.MutePlaylist();
			}
			
			if (m_settings.IsSfxMuted) {
				MasterAudio.MasterVolumeLevel = 0;
			} else {
				MasterAudio.MasterVolumeLevel = m_settings.SFXVolume;
			}
		}
		
		// A premium key already granted this session is kept rather than overwritten by the saved
		// value.
		if (!m_hasPremiumKey) {
			m_hasPremiumKey = m_mainSaveFile.Load<bool>("HasPremiumKey");
		}

		m_isMainSaveLoaded = true;
	}
	
	public void LoadGameSave() {
		m_inventory.Clear();
		m_levelResultData.Clear();
		// Requires a current profile, so LoadGameData must have found one or a profile must be
		// selected first.
		m_gameSaveFile = new SGSaveFile(m_currentProfile.GetSaveFileName());
		m_playerData = m_gameSaveFile.Load<GameDataPlayer>("PlayerData");
		m_levelData = m_gameSaveFile.Load<GameDataLevel>("LevelData");
		m_interventionsData = m_gameSaveFile.Load<GameDataInterventions>("InterventionsData");
		m_tutorialsData = m_gameSaveFile.Load<GameDataTutorials>("TutorialsData");
		m_isGameSaveLoaded = true;
		
		InterventionManager.GetInstance().Initialise();
		TutorialManager.GetInstance().Initialise();
	}

	public void CreateDefault() {
		// The default loadout is weapon 0, added and equipped.
		m_inventory.AddWeapon(0);
		m_inventory.EquipWeapon(0);
	}
	
	public void SaveGame() {
		// With saving disabled nothing is written, including profiles and the premium flag.
		if (!m_enableSave) {
			return;
		}
		
		m_gameSaveFile.Save<GameDataPlayer>("PlayerData", m_playerData);
		m_gameSaveFile.Save<GameDataLevel>("LevelData", m_levelData);
		m_gameSaveFile.Save<GameDataInterventions>("InterventionsData", m_interventionsData);
		m_gameSaveFile.Save<GameDataTutorials>("TutorialsData", m_tutorialsData);
		
		m_mainSaveFile.Save<bool>("HasPremiumKey", m_hasPremiumKey);
		
		SaveProfiles();
	}
	
	public void SaveSettings() {
		m_mainSaveFile.Save<GameDataSettings>("Settings", m_settings);
	}
	
	private void SaveProfiles() {
		// The current profile and the stored list entry with the same save file name both get the
		// player's level, because after loading they are separate objects.
		if (m_currentProfile != null) {
			if (m_playerData != null) {
				m_currentProfile.SetPlayerLevel(m_playerData.GetLevel());
			}
			
			m_currentProfile.Save();

			for (int i = 0; i < m_profilesData.Count; i++) {
				if (m_currentProfile.GetSaveFileName() == m_profilesData[i].GetSaveFileName()) {
					if (m_playerData != null) {
						m_profilesData[i].SetPlayerLevel(m_playerData.GetLevel());
					}
					m_profilesData[i].Save();
				}
			}
		}
		
		// Profiles are ordered newest time stamp first by swapping the comparison.
		m_profilesData.Sort(delegate(GameDataProfile profile1, GameDataProfile profile2) {
			return profile2.GetTimeStamp().CompareTo(profile1.GetTimeStamp());
		});
		
		m_mainSaveFile.Save<GameDataProfile>("CurrentProfile", m_currentProfile);
		m_mainSaveFile.Save<GameDataProfile>("Profiles", m_profilesData);
	}
	
	public void CreateNewProfile(string playerName) {
		GameDataProfile profile = new GameDataProfile(playerName);
		m_profilesData.Add(profile);
		m_profilesData.Sort(delegate(GameDataProfile profile1, GameDataProfile profile2) {
			return profile2.GetTimeStamp().CompareTo(profile1.GetTimeStamp());
		});
		
		m_currentProfile = profile;
		
		m_gameSaveFile = new SGSaveFile(m_currentProfile.GetSaveFileName());
		// A new profile starts with fresh data for every section and is written at once through
		// SaveGame.
		m_playerData = new GameDataPlayer(playerName);
		m_levelData = new GameDataLevel();
		m_interventionsData = new GameDataInterventions();
		m_tutorialsData = new GameDataTutorials();
		
		m_interventionsData.Initialise();
		m_interventionsData.CreateDefault();
		
		m_tutorialsData.Initialise();
		m_tutorialsData.CreateDefault();
		
		InterventionManager.GetInstance().Initialise();
		TutorialManager.GetInstance().Initialise();
		
		m_inventory.Clear();
		m_levelResultData.Clear();
		CreateDefault();
		
		SaveGame();
		
		m_isGameSaveLoaded = true;
	}
	
	public void DeleteProfile(GameDataProfile profile) {
		// If the current profile is removed, the first remaining one, the newest, becomes current,
		// or none if the list is empty.
		m_profilesData.Remove(profile);
		if (m_currentProfile == profile) {
			m_currentProfile = null;
			// The loaded player data is the deleted profile's, so no fallback profile takes its level.
			m_playerData = null;
			if (m_profilesData.Count > 0) {
				m_currentProfile = m_profilesData[0];
			}
		}
		
		profile.Delete();
		
		SaveProfiles();
	}
	
	public void SelectProfile(GameDataProfile profile) {
		m_currentProfile = profile;
		// The loaded player data is the previous profile's until LoadGameSave loads this one's, so
		// SaveProfiles must not write its level into the selected profile.
		m_playerData = null;
		SaveProfiles();
	}
	
	public GameDataProfile GetCurrentProfile() {
		return m_currentProfile;
	}
	
	public void Reset() {
		// Clears the loaded player's and level progress, re-adds the starting weapon and saves; a
		// game save must already be loaded.
		m_playerData.Reset();
		m_levelData.Reset();
		
		m_inventory.Clear();
		CreateDefault();
		
		SaveGame();
	}
	
	public bool IsFeatureUnlocked(string featureId) {
		// Unknown feature names and missing level data both count as locked.
		if (m_levelData == null) {
			return false;
		}
		
		if (m_featureUnlocks.ContainsKey(featureId)) {
			return m_levelData.IsLevelUnlocked(m_featureUnlocks[featureId]);
		} else {
			return false;
		}
	}
	
	public void SetHasPremiumKey(bool hasPremiumKey) {
		m_hasPremiumKey = hasPremiumKey;
	}

	public bool HasPremiumKey() {
		return m_hasPremiumKey;
	}

	public bool IsShowInterstitials() {
		if (m_levelData == null) {
			return false;
		}
		
		// Interstitials are skipped for premium players and in the Scene_Forest world.
		return !HasPremiumKey() && m_levelData.GetCurrentWorld() != "Scene_Forest";
	}

	public bool IsFirstPlayer() {
		return m_profilesData == null || m_profilesData.Count == 0;
	}

	public bool IsGameSaveLoaded() {
		return m_isGameSaveLoaded;
	}

	public int GetProfilesCount() {
		if (m_profilesData == null) {
			return 0;
		}
		
		return m_profilesData.Count;
	}

	public GameDataProfile GetProfile(int index) {
		return m_profilesData[index];
	}
	
	public Inventory GetInventory() {
		return m_inventory;
	}
	
	public GameDataPlayer GetPlayerData() {
		return m_playerData;
	}
	
	public GameDataAssets GetAssetsData() {
		return m_assets;
	}
	
	public GameDataSettings GetSettings() {
		return m_settings;
	}
	
	public bool EnableSave {
		get { return m_enableSave; }
		set { m_enableSave = value; }
	}
	
	public GameDataInterventions GetInterventionsData() {
		return m_interventionsData;
	}
	
	public GameDataTutorials GetTutorialsData() {
		return m_tutorialsData;
	}
	
	public GameDataLevel GetLevelData() {
		return m_levelData;
	}
	
	public GameDataLevelResult GetLevelResultData() {
		return m_levelResultData;
	}
	
	public static GameData GetInstance() {
		return s_instance;
	}

	private void Awake() {
		// Only the first instance is registered and kept across scene loads; the screen is kept
		// awake for every instance.
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad (this);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Initialise();
	}
}
