/*
 * Saves and restores a GameDataLevel as a fixed sequence: wave counts, then the current world,
 * then the camera position. On load, these values fill a save-data object that is passed to Load.
 */
using ES2Internal;
using UnityEngine;

public class ES2UserType_GameDataLevel : ES2Type
{
	public ES2UserType_GameDataLevel() : base(typeof(GameDataLevel)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var objectToSave = (GameDataLevel)obj;
		writer.Write(objectToSave.GetAllLevelWaves());
		writer.Write(objectToSave.GetCurrentWorld ());
		writer.Write(objectToSave.GetCameraPosition ());
	}

	public override object Read(ES2Reader reader)
	{
		GameDataLevel data = new GameDataLevel();
		GameDataSaveLevel saveData = new GameDataSaveLevel();
		// Reads must follow the Write order exactly, and the world value lands in CurrentStage.
		saveData.LevelWaves = reader.ReadDictionary<string, int> (); 
		saveData.CurrentStage = reader.Read<string> ();
		saveData.CameraPosition = reader.Read<Vector3> ();
		data.Load(saveData);
		return data;
	}
}
