/*
 * Opens a popup when the player taps this world-map object. A tap is a press and release that stay
 * close together on screen. The tap does nothing while another popup or an intervention is active,
 * or while the map HUD is hidden. An enabled gate offers to enter another world; confirming sets
 * the current world in level data, re-enables map input and loads the world scene. A disabled gate
 * shows a fixed "coming soon" popup instead.
 */
using UnityEngine;

public class GateToNextRegion : MonoBehaviour 
{
	/// <summary>
	/// Largest screen distance, in pixels, between press and release that still counts as a tap, so
	/// drags over the gate are ignored.
	/// </summary>
	private const float TAP_RADIUS = 5;
	
	[SerializeField] private string m_messageEnterMap;
	[SerializeField] private string m_worldID;
	[SerializeField] private bool m_isEnabled = true;
	
	private Vector3 m_tapPosition;
	
	private static string s_messageEnterMap;
	
	void OnMouseDown()
	{
		m_tapPosition = Input.mousePosition;
	}
	
	void OnMouseUp()
	{
		if (Vector3.Distance(m_tapPosition, Input.mousePosition) <= TAP_RADIUS)
		{
			OpenPopup();
		}
	}
	
	private void OpenPopup()
	{
		GameSceneManager sceneManager = GameSceneManager.GetInstance();
		
		if (sceneManager.IsAnyPopUpActive() == true ||
		    InterventionManager.GetInstance().IsIntereventionActive() == true ||
		    GameScene_WorldMap.IsHUDShown() == false)
		{
			return;
		}
		
		if (m_isEnabled == true)
		{ 
			// The message is passed through a static field that DisplayGoToNextRegionInfo reads,
			// so it always shows the message of the gate opened most recently.
			s_messageEnterMap = m_messageEnterMap;
			
			DisplayGoToNextRegionInfo();
		}
		else
		{
			Popup_Base.Title = "COMING SOON!";
			Popup_Base.Message = "More levels are coming in next update!";
			Popup_Base.SingleButton = true;
			
			sceneManager.ShowPopUp("Popup_Simple");
		}
	}
	
	private void DisplayGoToNextRegionInfo()
	{
		Popup_Base.Title = "GUARDIAN OF THRESHOLD";
		Popup_Base.Message = s_messageEnterMap;
		Popup_Base.OnClickPositive = GoToNextMap;
		
		GameSceneManager.GetInstance().ShowPopUp("Popup_Simple");
	}
	
	private void GoToNextMap()
	{
		GameData gameData = GameData.GetInstance();
		GameDataLevel levelData = gameData.GetLevelData();

		levelData.SetCurrentWorld(m_worldID);
		GameScene_WorldMap.SetMapInputEnabled(true);

		GameSceneManager.GetInstance().GoToWorldScene();
	}
}
