// Stand-in for Dark Tonic's Master Audio: keeps the volumes, mute and playlist that the game sets, plays nothing.
using UnityEngine;

/// <summary>
/// The audio manager of a scene (Scene_Global holds one). Its static API keeps the settings the
/// game gives it; no sound is played. Static state is cleared when UnityEngine.PlayerLoop resets.
/// </summary>
public class MasterAudio : MonoBehaviour
{
	private static MasterAudio s_instance;
	private static float s_masterVolumeLevel = 1f;
	private static float s_playlistMasterVolume = 1f;
	private static bool s_playlistMuted;
	private static string s_currentPlaylist;

	static MasterAudio()
	{
		PlayerLoop.Resetting += ResetState;
	}

	/// <summary>The MasterAudio component in the scene, or null.</summary>
	public static MasterAudio Instance
	{
		get { return s_instance; }
	}

	/// <summary>The volume of sound effects, 0 to 1.</summary>
	public static float MasterVolumeLevel
	{
		get { return s_masterVolumeLevel; }
		set { s_masterVolumeLevel = value; }
	}

	/// <summary>The volume of the music playlist, 0 to 1.</summary>
	public static float PlaylistMasterVolume
	{
		get { return s_playlistMasterVolume; }
		set { s_playlistMasterVolume = value; }
	}

	/// <summary>True while the playlist is muted.</summary>
	public static bool PlaylistMuted
	{
		get { return s_playlistMuted; }
	}

	/// <summary>The name of the playlist started last, or null when none is playing.</summary>
	public static string CurrentPlaylist
	{
		get { return s_currentPlaylist; }
	}

	/// <summary>Plays nothing.</summary>
	public static void PlaySound(string sType)
	{
	}

	/// <summary>Plays nothing.</summary>
	public static void FireCustomEvent(string customEventName, Vector3 eventOrigin)
	{
	}

	/// <summary>Mutes the playlist.</summary>
	public static void MutePlaylist()
	{
		s_playlistMuted = true;
	}

	/// <summary>Unmutes the playlist.</summary>
	public static void UnmutePlaylist()
	{
		s_playlistMuted = false;
	}

	/// <summary>Makes the named playlist the current one.</summary>
	public static void StartPlaylist(string playlistName)
	{
		s_currentPlaylist = playlistName;
	}

	/// <summary>Stops the playlist: none is current.</summary>
	public static void StopPlaylist()
	{
		s_currentPlaylist = null;
	}

	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		if (ReferenceEquals(s_instance, this))
		{
			s_instance = null;
		}
	}

	private static void ResetState()
	{
		s_instance = null;
		s_masterVolumeLevel = 1f;
		s_playlistMasterVolume = 1f;
		s_playlistMuted = false;
		s_currentPlaylist = null;
	}
}
