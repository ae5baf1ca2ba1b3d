using UnityEngine;

using CalveLor;

/// <summary>
/// World map for the swamp area; shows its gate and moves the camera from saved progress each time
/// it is enabled.
/// </summary>
public class GameScene_WorldMap_Swamp : GameScene_WorldMap
{
	[SerializeField]
	private GameObject m_gate = null;

	public override void OnEnable()
	{
		base.OnEnable();

		// Gate is hidden by default. Only displayed if level S4EF1 is unlocked
		m_gate.SetActive(false);

		GameData gameData = GameData.GetInstance();
		// Without a loaded save the camera keeps its scene position and the gate stays hidden.
		if (gameData == null || !gameData.IsGameSaveLoaded())
			return;

		GameDataLevel levelData = gameData.GetLevelData();

		// Move cams
		if (levelData.IsLevelUnlocked("S2S2"))
		{
			Vector3 pos = levelData.GetCameraPosition();
			// Only x and z come from the save; height stays at the map's own camera height.
			pos.y = m_cameraPosition.y;
			m_camera.transform.position = pos;
		}

		// Show gate
		if (levelData.IsLevelUnlocked("S4EF1"))
		{
			m_gate.SetActive(true);
		}
	}
}
