/// <summary>
/// Static helpers that keep the saved audio settings in step with the live audio libraries. Each
/// setter writes the value into GameDataSettings, passes it to MasterAudio (and to NGUITools for
/// sound effects), and then saves. Getters read the settings and return 0 or false when none are
/// loaded. Sound effects are muted by setting their volume outputs to zero instead of calling a
/// mute method, so the stored volume survives muting.
/// </summary>
public class GameSettings
{
	public static void SetMusicVolume(float volume)
	{
		GameData gameData = GameData.GetInstance();
		GameDataSettings settings = gameData.GetSettings();
		
		settings.MusicVolume = volume;
		MasterAudio.PlaylistMasterVolume = volume;
		gameData.SaveSettings();
	}
	
	public static float GetMusicVolume()
	{
		GameDataSettings settings = GameData.GetInstance().GetSettings();

		if (settings != null)
		{
			return GameData.GetInstance().GetSettings().MusicVolume;
		}

		return 0.0f;
	}

	public static void SetMusicMuted(bool isMuted)
	{
		GameData gameData = GameData.GetInstance();
		GameDataSettings settings = gameData.GetSettings();

		if (settings != null)
		{
			settings.IsMusicMuted = isMuted;

			if (isMuted == true)
			{
				MasterAudio.MutePlaylist();
			}
			else
			{
				MasterAudio.UnmutePlaylist();
			}

			gameData.SaveSettings();
		}
	}
	
	public static bool IsMusicMuted()
	{
		GameDataSettings settings = GameData.GetInstance().GetSettings();
		
		if (settings != null)
		{
			return settings.IsMusicMuted;
		}
		
		return false;
	}

	public static void SetSfxVolume(float volume)
	{
		GameData gameData = GameData.GetInstance();
		GameDataSettings settings = gameData.GetSettings();

		// One value drives both MasterAudio's master level and NGUI's UI sound volume, so a single
		// slider controls both.
		settings.SFXVolume = volume;
		MasterAudio.MasterVolumeLevel = volume;
		NGUITools.soundVolume = volume;
		gameData.SaveSettings();
	}
	
	public static float GetSfxVolume()
	{
		GameDataSettings settings = GameData.GetInstance().GetSettings();
		
		if (settings != null)
		{
			return settings.SFXVolume;
		}
		
		return 0.0f;
	}
		
	public static void SetSfxMuted(bool isMuted)
	{
		GameData gameData = GameData.GetInstance();
		GameDataSettings settings = gameData.GetSettings();
		
		if (settings == null)
		{
			return;
		}
		
		settings.IsSfxMuted = isMuted;
		gameData.SaveSettings();
		
		// Muting writes 0 to both volume outputs but leaves SFXVolume in the settings unchanged;
		// e.g. with a stored 0.6, unmuting restores both outputs to 0.6.
		if (isMuted == true)
		{
			NGUITools.soundVolume = 0.0f;
			MasterAudio.MasterVolumeLevel = 0.0f;
		}
		else
		{
			NGUITools.soundVolume = settings.SFXVolume;
			MasterAudio.MasterVolumeLevel = settings.SFXVolume;
		}
	}
	
	public static bool IsSfxMuted()
	{
		GameDataSettings settings = GameData.GetInstance().GetSettings();
		
		if (settings != null)
		{
			return GameData.GetInstance().GetSettings().IsSfxMuted;
		}
		
		return false;
	}
}
